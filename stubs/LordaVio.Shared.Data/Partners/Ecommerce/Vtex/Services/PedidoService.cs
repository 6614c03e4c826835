// Stand-in for the client of VTEX's API (no VTEX server here): reads the shop's orders from PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services
{
    public class PedidoService
    {
        private const string Kind = "orders";

        /// <summary>VTEX's order list page size.</summary>
        private const int PageSize = 15;

        /// <summary>One page (configuracao.Page) of the orders created between StartCreationDate and EndCreationDate (each optional).</summary>
        public PedidoModels Listar(ConfiguracaoModel configuracao)
        {
            var pedidos = VtexShop.List<PedidoObjetoModels>(configuracao, Kind)
                .Where(p => (configuracao.StartCreationDate == null || p.CreationDate >= configuracao.StartCreationDate)
                         && (configuracao.EndCreationDate == null || p.CreationDate <= configuracao.EndCreationDate));
            return new PedidoModels { List = PartnerStore.Page(pedidos, configuracao.Page, PageSize) };
        }

        /// <summary>The order configuracao.OrderId; null when the shop has none.</summary>
        public PedidoObjetoModels Obter(ConfiguracaoModel configuracao)
        {
            return VtexShop.Find<PedidoObjetoModels>(configuracao, Kind, p => p.OrderId == configuracao.OrderId);
        }
    }
}
