/*
 * Declares the WBuy contract. Every member except Coupon takes username and password strings
 * first. The listing calls page with of and to ints that default to 0 and 100.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IWBuyService
    {
        PrecoProdutoModels ProdutoObterPreco(string username, string password, string code);

        ProdutoModels ProdutoObter(string username, string password, string code);

        bool ValidApi(string username, string password);

        /// <summary>
        /// Coupon places the credentials after the award Guid, document and storeId, unlike the
        /// other members.
        /// </summary>
        Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string username, string password, MembroCliente member);

        ClienteModels ClienteListarTodos(string username, string password, int of = 0, int to = 100);

        CupomModels CupomListarTodos(string username, string password, int of = 0, int to = 100);

        CupomResultModels CupomCreate(string username, string password, CupomSendModels data);

        /// <summary>
        /// PedidoListarTodos has three overloads. Each adds arguments before the paging ints: first
        /// a status string, then a start and end DateTime.
        /// </summary>
        PedidoModels PedidoListarTodos(string username, string password, int of = 0, int to = 100);

        PedidoModels PedidoListarTodos(string username, string password, string status, int of = 0, int to = 100);

        PedidoModels PedidoListarTodos(string username, string password, string status, DateTime startDate, DateTime endDate, int of = 0, int to = 100);

        ProdutoModels ProdutoListarTodos(string username, string password, int of = 0, int to = 100);

        ScriptModels ScriptListarTodos(string username, string password, int of = 0, int to = 100);

        /// <summary>
        /// ScriptCreate and ScriptUpdate take a typed ScriptSendModels, and the update also takes a
        /// string id.
        /// </summary>
        ScriptModels ScriptCreate(string username, string password, ScriptSendModels data);

        ScriptModels ScriptUpdate(string username, string password, string id, ScriptSendModels data);
    }
}
