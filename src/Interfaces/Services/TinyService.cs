/*
 * Declares the Tiny contract, in which every member takes an apikey string first. The three
 * ListarTodos and ListarPedidosPorData calls take an int page defaulting to 1.
 */
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;
using System;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ITinyService
    {
        TinyClienteModels ListarTodosClientes(string apikey, int page = 1);

        /// <summary>
        /// dataPesquisa and situacao come before page, so both must always be supplied.
        /// </summary>
        TinyPedidoModels ListarPedidosPorData(string apikey, DateTime dataPesquisa, string situacao, int page = 1);

        TinyPedidoDetalheViewModels ListarPedidosPor(string apikey, string pedido);

        TinyPedidoModels ListarTodosPedidos(string apikey, int page = 1);

        bool ValidApi(string apikey);
    }
}
