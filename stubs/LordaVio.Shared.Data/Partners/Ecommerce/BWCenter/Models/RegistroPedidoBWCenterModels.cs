// Stand-in for the client of BWCenter's API (no BWCenter server here): an order of the shop and its status.
namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models
{
    public class RegistroPedidoBWCenterModels
    {
        public long Id { get; set; }

        public long IdCliente { get; set; }

        public StatusPedidoBWCenterModels Status { get; set; }

        public decimal VlrTotalDescontos { get; set; }

        public decimal VlrTotalPedido { get; set; }

        public decimal Frete { get; set; }
    }

    public class StatusPedidoBWCenterModels
    {
        public string Descricao { get; set; }
    }
}
