// Stand-in for the client of Eccosys's API (no Eccosys server here): lists the orders kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Eccosys.Services
{
    public class OrderService
    {
        public IQueryable<OrderModels> ListarTodos(string domain, string token, long offset)
        {
            return EccosysStore.Listar<OrderModels>(domain, token, "orders", offset);
        }

        public IQueryable<OrderPdvModels> ListarTodosPdvs(string domain, string token, long offset)
        {
            return EccosysStore.Listar<OrderPdvModels>(domain, token, "pdvs", offset);
        }

        public bool ValidApi(string domain, string token)
        {
            return PartnerStore.IsKnown(EccosysStore.Platform, EccosysStore.Key(domain, token));
        }
    }
}
