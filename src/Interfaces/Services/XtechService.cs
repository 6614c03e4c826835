/*
 * Declares the Xtech contract. Most members take a pathUrl and an API key string. The overloads of
 * Pedido differ in both input and return shape: IList for the paged forms and IQueryable for the
 * PedidoModels forms.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IXtechService
    {
        /// <summary>
        /// Even ValidApi takes paging ints, which default to page 1 and 100 per page.
        /// </summary>
        bool ValidApi(string pathUrl, string apiKey, int page = 1, int per_page = 100);

        Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string domain, string tokenApi, MembroCliente member, bool isCoupon = true);

        /// <summary>
        /// Produto takes a long productId, while ProdutoUpdate takes a string id with untyped
        /// object data.
        /// </summary>
        ProductModels Produto(string pathUrl, string apiKeyStore, long productId);

        ProductXtechModels ProdutoUpdate(string pathUrl, string apiKey, string id, object data);

        /// <summary>
        /// ProdutoUpdateStock takes object data and returns only a bool.
        /// </summary>
        bool ProdutoUpdateStock(string pathUrl, string apiKey, object data);

        IList<ProductListModels> ProdutoListarTodos(string pathUrl, string apiKeyStore, int page = 1, int perPage = 100);

        IList<OrderUpdateModels> Pedido(string pathUrl, string apiKeyStore, int page = 1, int per_page = 100);

        /// <summary>
        /// The per_page defaults differ: 100 for the plain Pedido, 50 for PedidoPorStatus, and 5000
        /// for the date-range Pedido.
        /// </summary>
        IList<OrderUpdateModels> PedidoPorStatus(string pathUrl, string apiKeyStore, string status, int page = 1, int per_page = 50);

        /// <summary>
        /// PedidoListarPedidoPor takes a start and end DateTime with a page, but no per_page.
        /// </summary>
        IList<OrdersXtechModels> PedidoListarPedidoPor(string pathUrl, string apiKeyStore, DateTime start, DateTime end, int page = 1);

        IList<OrderUpdateModels> Pedido(string pathUrl, string apiKeyStore, DateTime start, DateTime end, int page = 1, int per_page = 5000);

        OrderModels PedidoDetalhe(string pathUrl, string apiKeyStore, string id);

        /// <summary>
        /// This overload filters by a list of status strings and returns an IQueryable instead of a
        /// list.
        /// </summary>
        IQueryable<PedidoModels> Pedido(string pathUrl, string apiKeyStore, DateTime start, DateTime end, IList<string> status);

        /// <summary>
        /// These two overloads take no pathUrl or key. Their input is a string named json with an
        /// existing list, or a list of such strings.
        /// </summary>
        IQueryable<PedidoModels> Pedido(string json, IList<PedidoModels> list);

        IQueryable<PedidoModels> Pedido(IList<string> json);

        IList<CupomListModels> CupomListarTodos(string pathUrl, string apiKey, int page = 1, int per_page = 100);

        IList<CupomResultModels> CupomAdd(string pathUrl, string apiKey, object data);

        /// <summary>
        /// CupomAddShipping has the same signature as CupomAdd and differs only by name.
        /// </summary>
        IList<CupomResultModels> CupomAddShipping(string pathUrl, string apiKey, object data);

        IEnumerable<ClienteModels> ClienteListarTodos(string pathUrl, string apiKey, int page = 1, int per_page = 100);


    }
}
