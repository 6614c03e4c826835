// Stand-in for the models of Agendor's API (no Agendor server here): people (contacts) of the CRM.
namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Models
{
    public class PessoaAdicionarModel
    {
        public long? Organization { get; set; }
    }

    public class PessoaModel
    {
        public long Id { get; set; }
        public long? Organization { get; set; }
    }

    public class PessoaResultadoModel
    {
        public PessoaModel Data { get; set; }
    }
}
