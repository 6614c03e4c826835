// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): the shop's customer queue, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Services
{
    public class CustomerService
    {
        private const string Clientes = "customers";

        public bool ValidApi(string username, string password, string storeId) => JetNeoApi.Conhecida(username, password, storeId);

        public IList<CustomerModels> CustomerAll(string integrationKey, string username, string password, string storeId, int page)
            => JetNeoApi.Pagina(JetNeoApi.Listar<CustomerModels>(username, password, storeId, Clientes), page);

        public IList<ResultDeleteQueueModels> CustomerRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
            => JetNeoApi.Remover<CustomerModels>(username, password, storeId, Clientes, list);
    }
}
