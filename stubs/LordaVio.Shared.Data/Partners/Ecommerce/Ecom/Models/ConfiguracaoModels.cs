// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): which shop a call is for, and the login answer.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models
{
    public class ConfiguracaoModels
    {
        public string LojaId { get; set; }
    }

    public class AutenticacaoModels
    {
        public string AccessToken { get; set; }
    }
}
