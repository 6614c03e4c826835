/*
 * Contract for calls to a CartPanda store identified by subdomain and token. It has four
 * coupon-creating methods: the fixed and percentage ones take a decimal value, and the product one
 * takes a product id. It also lists customers and orders by page, starting at page 1, and checks
 * the credentials with ValidarApi.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;
using LordaVio.Shared.Domain.ViewModels;

using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICartPandaParceiroService
    {
        CupomDataModels AdicionarCupomFrete(string subdominio, string token, string codigo);
        CupomDataModels AdicionarCupomFixo(string subdominio, string token, string codigo, decimal valor);
        CupomDataModels AdicionarCupomPorcentagem(string subdominio, string token, string codigo, decimal valor);
        CupomDataModels AdicionarCupomProduto(string subdominio, string token, string codigo, string produtoId);
        ClienteModels ListarCliente(string subdominio, string token, int page = 1, DateTime? dataPesquisa = null);
        /// <summary>
        /// Unlike ListarCliente, the search date is required here and results are also filtered by
        /// a status string.
        /// </summary>
        PedidoModels ListarPedidos(string subdominio, string token, DateTime dataPesquisa, string status, int page = 1);
        bool ValidarApi(string subdominio, string token);
    }
}
