// Stand-in for the client of Tray's API (no Tray server here): reads the shop's orders from PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services
{
    public class OrdersService
    {
        private const string Kind = "orders";

        public OrderFilterModels OrderFilter(ParameterModels parameter)
        {
            var orders = TrayShop.Filter(TrayShop.List<DataOrderTrayModels>(parameter, Kind), parameter.Filters, o => o);
            return new OrderFilterModels
            {
                Paging = TrayShop.Paging(orders, parameter.Page),
                Orders = TrayShop.Page(orders, parameter.Page).Select(o => new ObjectOrderModels { Order = o }).ToList()
            };
        }

        /// <summary>One page of the order statuses the shop's orders carry (an empty page past the last one).</summary>
        public OrdersStatusModels OrderFilterStatus(ParameterModels parameter)
        {
            var statuses = TrayShop.List<DataOrderTrayModels>(parameter, Kind)
                .Where(o => o.OrderStatus != null)
                .GroupBy(o => o.OrderStatus.Id)
                .Select(g => new ObjectOrderStatusModels { OrderStatus = g.First().OrderStatus })
                .ToList();
            return new OrdersStatusModels { OrdersStatus = TrayShop.Page(statuses, parameter.Page) };
        }
    }
}
