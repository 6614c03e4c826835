// Stand-in for the client of Irroba's API (no Irroba server here): the login and the shop's orders, kept in PartnerStore.
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services
{
    public class OrderService
    {
        public DataAuthModels Auth(string username, string password) => new DataAuthModels { Authorization = IrrobaApi.Entrar(username, password) };

        /// <summary>One page of the orders added between the two dates.</summary>
        public OrderModels ListarPorData(string token, DateTime dataInicial, DateTime dataFinal, long page)
        {
            var pedidos = Pedidos(token).Where(p => p.DateAdded >= dataInicial && p.DateAdded <= dataFinal);
            return new OrderModels { Data = PartnerStore.Page(pedidos, (int)page, IrrobaApi.TamanhoPagina) };
        }

        /// <summary>The order with that id, or null when the shop has none.</summary>
        public OrderObjModels ObterPorId(string token, string pedidoId)
        {
            var pedido = Pedidos(token).FirstOrDefault(p => p.OrderId.ToString() == pedidoId);
            return pedido == null ? null : new OrderObjModels { Data = pedido };
        }

        private static List<DataOrderObjModels> Pedidos(string token) => IrrobaApi.Listar<DataOrderObjModels>(token, "orders");
    }
}
