// Stand-in for the client of Eccosys's API (no Eccosys server here): lists the contacts kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;

namespace LordaVio.Shared.Data.Partners.ERP.Eccosys.Services
{
    public class CustomerService
    {
        public IQueryable<CustomerModels> ListarTodos(string domain, string token, long offset)
        {
            return EccosysStore.Listar<CustomerModels>(domain, token, "customers", offset);
        }
    }
}
