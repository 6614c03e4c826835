// Stand-in for the models of Agendor's API (no Agendor server here): deals on an organisation.
namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Models
{
    public class NegocioAdicionarModel
    {
        public string Title { get; set; }
    }

    public class NegocioModel
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public long Organization { get; set; }
    }

    public class NegocioResultadoModel
    {
        public NegocioModel Data { get; set; }
    }
}
