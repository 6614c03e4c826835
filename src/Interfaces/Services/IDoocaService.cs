/*
 * Partner API contract in which calls take an apiKey or token. Coupons are created per kind
 * through AdicionarCupomValorFixo, Porcentagem, FreteGratis and Produto, then updated or listed.
 * Products, orders and customers are listed page by page with page defaulting to 1, and a script
 * or customer can be added.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IDoocaService
    {
        void AdicionarScript(string apiKey, AddScriptDoocaViewModel obj);
        /// <summary>
        /// Only the fixed-value and percentage variants accept an optional codigoCupom, which is
        /// null by default.
        /// </summary>
        DatumCouponModels AdicionarCupomValorFixo(string apiKey, AddCouponDoocaModels obj, string codigoCupom = null);
        DatumCouponModels AdicionarCupomPorcentagem(string apiKey, AddCouponDoocaModels obj, string codigoCupom = null);
        DatumCouponModels AdicionarCupomFreteGratis(string apiKey, AddCouponDoocaModels obj);
        DatumCouponModels AdicionarCupomProduto(string apiKey, AddCouponDoocaModels obj);
        DatumCouponModels AtualizarCupom(string apiKey, string cupomId);
        CouponModels CouponListarTodos(string token, int page = 1);
        bool ValidApi(string token);
        /// <summary>
        /// Coupon is the one call without a key or token; it works from award, store and member
        /// identifiers and returns a string dictionary.
        /// </summary>
        IDictionary<string, string> Coupon(Guid awardId, string document, Guid storeId, MembroCliente member);
        ProductModels ProductListarTodos(string token, int page = 1, string active = null, string ids = null);
        DatumProductModels ProductListarPor(string token, string id);
        OrderModels OrderListarTodos(string token, int page = 1, string status = null, string paymentStatus = null);
        /// <summary>
        /// dataPesquisa is nullable, and status and paymentStatus default to null alongside page 1.
        /// </summary>
        OrderModels OrderListarPorData(string token, DateTime? dataPesquisa, int page = 1, string status = null, string paymentStatus = null);
        CustomerModels CustomerListarTodos(string token, int page = 1);
        void CustomerAdicionar(string token, CustomerAddModels obj);
    }
}
