// Stand-in for the client of Xtech's API (no Xtech server here): reads the shop's orders from PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services
{
    public class PedidoService
    {
        private const string Kind = "orders";

        /// <summary>Xtech's page size for the order lists by dates.</summary>
        private const int PageSize = 100;

        public IList<OrderUpdateModels> Pedido(string pathUrl, string apiKey, int page, int perPage)
        {
            return Page(Orders(pathUrl, apiKey, null, null), page, perPage).Select(Flat).ToList();
        }

        /// <summary>One page of the orders created between the dates.</summary>
        public IList<OrderUpdateModels> Pedido(string pathUrl, string apiKey, DateTime start, DateTime end, int page, int perPage)
        {
            return Page(Orders(pathUrl, apiKey, start, end), page, perPage).Select(Flat).ToList();
        }

        /// <summary>The orders created between the dates whose status is one of those given.</summary>
        public IQueryable<PedidoModels> Pedido(string pathUrl, string apiKey, DateTime start, DateTime end, IList<string> status)
        {
            return Orders(pathUrl, apiKey, start, end)
                .Where(o => status == null || status.Contains(o.status))
                .Select(o => new PedidoModels { order = o })
                .ToList()
                .AsQueryable();
        }

        /// <summary>The orders read from a JSON array, after those already in the list.</summary>
        public IQueryable<PedidoModels> Pedido(string json, IList<PedidoModels> list)
        {
            var pedidos = new List<PedidoModels>(list ?? new List<PedidoModels>());
            pedidos.AddRange(JsonConvert.DeserializeObject<List<PedidoModels>>(json) ?? new List<PedidoModels>());
            return pedidos.AsQueryable();
        }

        /// <summary>The orders read from their JSON, one per item.</summary>
        public IQueryable<PedidoModels> Pedido(IList<string> json)
        {
            return json.Select(j => JsonConvert.DeserializeObject<PedidoModels>(j)).ToList().AsQueryable();
        }

        /// <summary>One page of the orders with that status.</summary>
        public IList<OrderUpdateModels> PedidoPorStatus(string pathUrl, string apiKey, string status, int page, int perPage)
        {
            return Page(Orders(pathUrl, apiKey, null, null).Where(o => o.status == status), page, perPage).Select(Flat).ToList();
        }

        /// <summary>One page of the orders created between the dates.</summary>
        public IList<OrdersXtechModels> PedidoListarPedidoPor(string pathUrl, string apiKey, DateTime start, DateTime end, int page)
        {
            return Page(Orders(pathUrl, apiKey, start, end), page, PageSize).Select(o => new OrdersXtechModels { order = o }).ToList();
        }

        /// <summary>The order with that id; null when the shop has none.</summary>
        public OrderModels PedidoDetalhe(string pathUrl, string apiKey, string id)
        {
            var pedido = Orders(pathUrl, apiKey, null, null).FirstOrDefault(o => o.id == id);
            return pedido == null ? null : new OrderModels { order = pedido };
        }

        private static IEnumerable<order> Orders(string pathUrl, string apiKey, DateTime? start, DateTime? end)
        {
            return XtechShop.List<order>(pathUrl, apiKey, Kind).Where(o => (start == null || o.created_at >= start) && (end == null || o.created_at <= end));
        }

        private static List<order> Page(IEnumerable<order> orders, int page, int perPage)
        {
            return PartnerStore.Page(orders, page, perPage);
        }

        private static OrderUpdateModels Flat(order o)
        {
            return new OrderUpdateModels
            {
                OrderId = o.id,
                OrderOrderNumber = o.order_number,
                OrderCustomerId = o.customer_id,
                OrderStatus = o.status,
                OrderSubtotal = o.subtotal,
                OrderCouponDiscount = o.coupon_discount,
                OrderShipping = o.shipping,
                OrderTotal = o.total
            };
        }
    }
}
