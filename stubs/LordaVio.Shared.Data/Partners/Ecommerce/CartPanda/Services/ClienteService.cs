// Stand-in for the client of CartPanda's API (no CartPanda server here): the shop's customers, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Services
{
    public class ClienteService
    {
        /// <summary>One page of the customers, only those created since dataPesquisa when given.</summary>
        public ClienteModels Listar(string subdominio, string token, int page = 1, DateTime? dataPesquisa = null)
        {
            var clientes = CartPandaApi.Listar<ClienteDataModels>(subdominio, token, "customers")
                .Where(c => dataPesquisa == null || c.CreatedAt >= dataPesquisa.Value);

            return new ClienteModels { Customers = PartnerStore.Page(clientes, page, CartPandaApi.TamanhoPagina) };
        }
    }
}
