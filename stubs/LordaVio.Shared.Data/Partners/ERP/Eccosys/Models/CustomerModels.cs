// Stand-in for the client of Eccosys's API (no Eccosys server here): an Eccosys contact, as PartnerStore keeps it (kind "customers").
namespace LordaVio.Shared.Data.Partners.ERP.Eccosys.Models
{
    public class CustomerModels
    {
        public long Id { get; set; }
        public string Nome { get; set; }
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
    }
}
