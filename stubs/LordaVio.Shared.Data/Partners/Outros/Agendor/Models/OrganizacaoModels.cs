// Stand-in for the models of Agendor's API (no Agendor server here): organisations (companies) of the CRM.
namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Models
{
    public class OrganizacaoAdicionarModel
    {
        public string Cnpj { get; set; }
    }

    public class OrganizacaoModel
    {
        public long Id { get; set; }
        public string Cnpj { get; set; }
    }

    public class OrganizacaoResultadoModel
    {
        public OrganizacaoModel Data { get; set; }
    }

    public class OrganizacaoRetornoListaModel : RetornoListaModel<OrganizacaoModel>
    {
    }
}
