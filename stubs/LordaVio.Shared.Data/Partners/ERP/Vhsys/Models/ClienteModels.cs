// Stand-in for the client of Vhsys's API (no Vhsys server here): a page of the account's customers kept in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.ERP.Vhsys.Models
{
    public class ClienteModels
    {
        public List<DataClienteVhsysModels> Data { get; set; }
    }

    /// <summary>A Vhsys customer, as PartnerStore keeps it (kind "customers").</summary>
    public class DataClienteVhsysModels
    {
        public long IdCliente { get; set; }
        public string RazaoCliente { get; set; }
        public string CnpjCliente { get; set; }
        public string EmailCliente { get; set; }
        public string FoneCliente { get; set; }
        public DateTime DataCadCliente { get; set; }
    }
}
