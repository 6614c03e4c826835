/*
 * Exposes customer, order and Pdv order listings from the ERP partner through IEccosysService. It
 * forwards domain, token and offset unchanged to the injected CustomerService and OrderService.
 * Results are the IQueryable values those services return, and offset defaults to 0 in every
 * listing.
 */
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class EccosysService : IEccosysService
    {
        private readonly CustomerService _customerService;
        private readonly OrderService _orderService;

        public EccosysService(
            CustomerService customerService,
            OrderService orderService)
        {
            _customerService = customerService;
            _orderService = orderService;
        }

        public IQueryable<CustomerModels> ListarTodosClientes(string domain, string token, long offset = 0)
        {
            return _customerService.ListarTodos(domain, token, offset);
        }

        public IQueryable<OrderModels> ListarTodosPedidos(string domain, string token, long offset = 0)
        {
            return _orderService.ListarTodos(domain, token, offset);
        }

        public IQueryable<OrderPdvModels> ListarTodosPdvs(string domain, string token, long offset = 0)
        {
            return _orderService.ListarTodosPdvs(domain, token, offset);
        }

        /// <summary>
        /// Credentials are judged only by OrderService.ValidApi with the given domain and token;
        /// CustomerService is not consulted.
        /// </summary>
        public bool ValidApi(string domain, string token)
        {
            return _orderService.ValidApi(domain, token);
        }
    }
}
