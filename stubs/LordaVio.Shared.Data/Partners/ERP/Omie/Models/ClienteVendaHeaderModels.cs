// Stand-in for the client of Omie's API (no Omie server here): the credentials and page of a list request.
namespace LordaVio.Shared.Data.Partners.ERP.Omie.Models
{
    public class ClienteVendaHeaderModels
    {
        public ClienteVendaHeaderModels()
        {
            Pagina = 1;
            RegistrosPorPagina = 50;
        }

        public string AppKey { get; set; }
        public string AppSecret { get; set; }
        public int Pagina { get; set; }
        public int RegistrosPorPagina { get; set; }
    }
}
