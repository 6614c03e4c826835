// Stand-in for the client of BWCenter's API (no BWCenter server here): the answers, a page of records and the errors.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models
{
    /// <summary>What every BWCenter answer carries: the errors (empty when the call went through).</summary>
    public class RetornoBWCenterModels
    {
        public List<string> Erros { get; set; } = new List<string>();
    }

    public class ClienteBWCenterModels : RetornoBWCenterModels
    {
        public List<RegistroClienteBWCenterModels> Registros { get; set; } = new List<RegistroClienteBWCenterModels>();
    }

    public class PedidoBWCenterModels : RetornoBWCenterModels
    {
        public List<RegistroPedidoBWCenterModels> Registros { get; set; } = new List<RegistroPedidoBWCenterModels>();
    }

    public class CupomBWCenterModels : RetornoBWCenterModels
    {
        public List<CupomAddBWCenterModels> Registros { get; set; } = new List<CupomAddBWCenterModels>();
    }

    public class StatusBWCenterModels : RetornoBWCenterModels
    {
        public List<StatusPedidoBWCenterModels> Registros { get; set; } = new List<StatusPedidoBWCenterModels>();
    }
}
