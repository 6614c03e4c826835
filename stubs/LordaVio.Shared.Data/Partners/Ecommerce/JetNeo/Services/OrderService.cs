// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): the shop's orders and order queues, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Services
{
    public class OrderService
    {
        private const string Pedidos = "orders";
        private const string StatusPedidos = "order-status";
        private const string DetalhesPedidos = "order-details";

        public IList<OrderModels> OrderAll(string integrationKey, string username, string password, string storeId, int page)
            => JetNeoApi.Pagina(JetNeoApi.Listar<OrderModels>(username, password, storeId, Pedidos), page);

        /// <summary>The order with that id, or null when the shop has none.</summary>
        public OrderDetailsModels OrderBy(string integrationKey, string username, string password, string storeId, string orderId)
            => OrderBy(integrationKey, username, password, storeId, new List<string> { orderId }).FirstOrDefault();

        public IList<OrderDetailsModels> OrderBy(string integrationKey, string username, string password, string storeId, IList<string> orderIds)
            => JetNeoApi.Listar<OrderDetailsModels>(username, password, storeId, DetalhesPedidos)
                .Where(p => orderIds.Contains(p.IdOrder.ToString()))
                .ToList();

        public IList<StatusOrderModels> OrderAllStatus(string integrationKey, string username, string password, string storeId, int page)
            => OrderForStatus(integrationKey, username, password, storeId, null, page);

        /// <summary>One page of the status queue, only the changes to that status (all when status is empty).</summary>
        public IList<StatusOrderModels> OrderForStatus(string integrationKey, string username, string password, string storeId, string status, int page)
            => JetNeoApi.Pagina(JetNeoApi.Listar<StatusOrderModels>(username, password, storeId, StatusPedidos)
                .Where(s => string.IsNullOrEmpty(status) || s.NameStatus == status), page);

        public IList<ResultDeleteQueueModels> OrderRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
            => JetNeoApi.Remover<OrderModels>(username, password, storeId, Pedidos, list);

        public IList<ResultDeleteQueueModels> OrderStatusRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
            => JetNeoApi.Remover<StatusOrderModels>(username, password, storeId, StatusPedidos, list);

        /// <summary>Keeps the new order with a new id, puts it in the order queue, and gives back its id.</summary>
        public long OrderCreate(string integrationKey, string username, string password, string storeId, OrderCreateModels data)
        {
            var pedido = JetNeoApi.Adicionar(username, password, storeId, DetalhesPedidos, new OrderDetailsModels
            {
                IdOrder = PartnerStore.NextId(),
                IdCustomer = data.IdCustomer,
                NameStatus = data.NameStatus,
                TotalDiscount = data.TotalDiscount,
                TotalShipping = data.TotalShipping,
                Total = data.Total
            });
            JetNeoApi.Adicionar(username, password, storeId, Pedidos, new OrderModels { IdQueue = PartnerStore.NextId(), IdOrder = pedido.IdOrder });

            return pedido.IdOrder;
        }
    }
}
