// Stand-in for the client of Yampi's API (no Yampi server here): the shop's orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Services
{
    public class PedidoService
    {
        /// <summary>One page of the orders created since dataPesquisa.</summary>
        public PedidoModels Listar(string subdominio, string token, string secretKey, int page, DateTime dataPesquisa)
        {
            var pedidos = YampiApi.Listar<PedidoModelsDatum>(subdominio, token, secretKey, "orders").Where(p => p.CreatedAt >= dataPesquisa);
            return new PedidoModels { Data = PartnerStore.Page(pedidos, page, YampiApi.TamanhoPagina) };
        }
    }
}
