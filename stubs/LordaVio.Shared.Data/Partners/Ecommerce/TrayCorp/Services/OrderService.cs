// Stand-in for the client of TrayCorp's API (no TrayCorp server here): reads the shop's orders from PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services
{
    public class OrderService
    {
        private const string Kind = "orders";

        public IList<OrdersModels> OrderFilter(ParameterFilterModels filter)
        {
            return TrayCorpShop.Page(TrayCorpShop.List<OrdersModels>(filter, Kind), filter, o => o.Data);
        }

        /// <summary>The situations the shop's orders are in.</summary>
        public IList<OrdersSituationsModels> OrderFilterSituations(ParameterFilterModels filter)
        {
            return TrayCorpShop.List<OrdersModels>(filter, Kind)
                .Select(o => o.SituacaoPedidoId)
                .Distinct()
                .Select(id => new OrdersSituationsModels { SituacaoPedidoId = id })
                .ToList();
        }

        /// <summary>The order with that id; null when the shop has none.</summary>
        public OrdersModels OrderFilterId(ParameterFilterModels filter, string id)
        {
            return TrayCorpShop.List<OrdersModels>(filter, Kind).FirstOrDefault(o => o.PedidoId.ToString() == id);
        }
    }
}
