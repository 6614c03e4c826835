// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): the shop's product queue, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Services
{
    public class ProductService
    {
        private const string Produtos = "products";

        public IList<ProductModels> ProductAll(string integrationKey, string username, string password, string storeId, int page)
            => JetNeoApi.Pagina(JetNeoApi.Listar<ProductModels>(username, password, storeId, Produtos), page);

        public IList<ResultDeleteQueueModels> ProductRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
            => JetNeoApi.Remover<ProductModels>(username, password, storeId, Produtos, list);
    }
}
