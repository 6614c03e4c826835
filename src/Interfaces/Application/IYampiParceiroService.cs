/*
 * Calls to an e-commerce partner where every method takes subdominio, token and secretKey. The
 * four coupon variants return CupomModels, the customer and order listings are paged, and
 * ValidarApi returns a bool for the credentials.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IYampiParceiroService
    {
        CupomModels AdicionarCupomFrete(string subdominio, string token, string secretKey, string codigo);

        CupomModels AdicionarCupomFixo(string subdominio, string token, string secretKey, string codigo, decimal valor);

        CupomModels AdicionarCupomPorcentagem(string subdominio, string token, string secretKey, string codigo, decimal valor);

        CupomModels AdicionarCupomProduto(string subdominio, string token, string secretKey, string codigo, string produtoId);

        /// <summary>
        /// page defaults to 1 and dataPesquisa may be omitted, whereas ListarPedidos requires a
        /// date and places page last.
        /// </summary>
        ClienteModels ListarCliente(string subdominio, string token, string secretKey, int page = 1, DateTime? dataPesquisa = null);

        PedidoModels ListarPedidos(string subdominio, string token, string secretKey, DateTime dataPesquisa, int page = 1);

        bool ValidarApi(string subdominio, string token, string secretKey);
    }
}
