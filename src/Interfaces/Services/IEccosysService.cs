/*
 * Partner contract taking a domain and token on every call. Customers, orders and OrderPdvModels
 * come back as IQueryable, starting from a long offset that defaults to 0, plus an API check.
 */
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;
using System.Linq;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IEccosysService
    {
        IQueryable<CustomerModels> ListarTodosClientes(string domain, string token, long offset = 0);
        IQueryable<OrderModels> ListarTodosPedidos(string domain, string token, long offset = 0);
        IQueryable<OrderPdvModels> ListarTodosPdvs(string domain, string token, long offset = 0);
        bool ValidApi(string domain, string token);
    }
}
