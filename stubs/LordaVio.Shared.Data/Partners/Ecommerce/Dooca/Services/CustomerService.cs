// Stand-in for the client of Dooca's API (no Dooca server here): the customers, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services
{
    public class CustomerService
    {
        private const string Clientes = "customers";

        public bool ValidApi(string token) => DoocaApi.Conhecida(token);

        public CustomerModels CustomerListarTodos(string token, int page)
            => new CustomerModels { Data = DoocaApi.Pagina(DoocaApi.Listar<DatumCustomerModels>(token, Clientes), page) };

        public void CustomerAdicionar(string token, CustomerAddModels obj)
        {
            DoocaApi.Adicionar(token, Clientes, new DatumCustomerModels
            {
                Id = PartnerStore.NextId(),
                Name = obj.name,
                Email = obj.email,
                Phone = obj.phone,
                Cgc = obj.cgc,
                Birthday = obj.birthday
            });
        }
    }
}
