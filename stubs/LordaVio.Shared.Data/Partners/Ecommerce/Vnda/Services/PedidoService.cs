// Stand-in for the client of Vnda's API (no Vnda server here): the shop's orders, kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    public class PedidoService
    {
        /// <summary>One page of the orders in that status (any when empty) received since dataPesquisa.</summary>
        public IList<PedidoModels> Listar(string token, string dominio, string status, int pagina, DateTime dataPesquisa)
        {
            var pedidos = VndaApi.Listar<PedidoModels>(token, dominio, "orders")
                .Where(p => string.IsNullOrEmpty(status) || p.Status == status)
                .Where(p => p.ReceivedAt >= dataPesquisa);

            return PartnerStore.Page(pedidos, pagina, VndaApi.TamanhoPagina);
        }
    }
}
