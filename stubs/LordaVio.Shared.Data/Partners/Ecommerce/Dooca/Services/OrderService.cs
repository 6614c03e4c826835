// Stand-in for the client of Dooca's API (no Dooca server here): the orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services
{
    public class OrderService
    {
        /// <summary>One page of the orders, filtered by status and payment status when given.</summary>
        public OrderModels OrderListarTodos(string token, int page, string status, string paymentStatus)
            => OrderListarTodosPorData(token, null, page, status, paymentStatus);

        /// <summary>As OrderListarTodos, and only orders created since the given date when given.</summary>
        public OrderModels OrderListarTodosPorData(string token, DateTime? dataPesquisa, int page, string status, string paymentStatus)
        {
            var pedidos = DoocaApi.Listar<DatumDoocaOrderViewModels>(token, "orders")
                .Where(o => status == null || o.Status == status)
                .Where(o => paymentStatus == null || o.PaymentStatus == paymentStatus)
                .Where(o => !dataPesquisa.HasValue || o.CreatedAt >= dataPesquisa.Value);

            return new OrderModels { Data = DoocaApi.Pagina(pedidos, page) };
        }
    }
}
