// Stand-in for the client of Simplo7's API (no Simplo7 server here): the shop's orders, kept in PartnerStore.
using System;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services
{
    public class PedidoService
    {
        /// <summary>One page of the orders in that status (any when empty) placed since dataPesquisa.</summary>
        public PedidoModels BuscarPedidos(string lojaId, string token, int pagina, string status, DateTime dataPesquisa)
        {
            var pedidos = Simplo7Api.Listar<ResultPedidoModels>(lojaId, token, "orders")
                .Where(p => string.IsNullOrEmpty(status) || p.Wspedido.PedidoStatusId == status)
                .Where(p => p.Wspedido.DataPedido >= dataPesquisa);

            return new PedidoModels { Resultado = PartnerStore.Page(pedidos, pagina, Simplo7Api.TamanhoPagina) };
        }
    }
}
