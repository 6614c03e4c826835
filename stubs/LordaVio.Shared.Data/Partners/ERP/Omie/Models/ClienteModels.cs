// Stand-in for the client of Omie's API (no Omie server here): a page of the account's customers kept in PartnerStore.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Omie.Models
{
    public class ClienteModels
    {
        public int Pagina { get; set; }
        public List<ClienteCadastroOmieModels> ClientesCadastro { get; set; }
    }

    /// <summary>An Omie customer, as PartnerStore keeps it (kind "customers").</summary>
    public class ClienteCadastroOmieModels
    {
        public long CodigoClienteOmie { get; set; }
        public string RazaoSocial { get; set; }
        public string CnpjCpf { get; set; }
        public string Email { get; set; }
    }
}
