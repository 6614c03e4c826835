// Stand-in for the client of Yampi's API (no Yampi server here): the shop's customers, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Services
{
    public class ClienteService
    {
        /// <summary>One page of the customers, only those created since dataPesquisa when given.</summary>
        public ClienteModels Listar(string subdominio, string token, string secretKey, int page = 1, DateTime? dataPesquisa = null)
        {
            var clientes = YampiApi.Listar<ClienteModelsDatum>(subdominio, token, secretKey, "customers")
                .Where(c => dataPesquisa == null || c.CreatedAt >= dataPesquisa.Value);

            return new ClienteModels { Data = PartnerStore.Page(clientes, page, YampiApi.TamanhoPagina) };
        }
    }
}
