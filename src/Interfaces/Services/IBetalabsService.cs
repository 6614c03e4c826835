/*
 * Partner contract in which every call carries a subdominio and token. The list calls page by a
 * long offset, and coupon creation comes as a general form plus fixed-value, percentage and
 * product variants.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IBetalabsService
    {
        CupomBetalabsModels ListarCupom(string subdominio, string token, long offset);
        ClienteBetalabsModels ListarCliente(string subdominio, string token, long offset);
        PedidoBetalabsModels ListarPedido(string subdominio, string token, long offset);
        /// <summary>
        /// The general add pairs a price group with its product entry in one KeyValuePair instead
        /// of taking two separate parameters.
        /// </summary>
        ResultadoCupomModels AdicionarCupom(CupomAddBetalabsModels cupom, KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels> grupo, string subdominio, string token);
        bool ValidarApi(string subdominio, string token);
        ResultadoCupomModels AdicionarCupomFixo(string codigo, decimal valor, string nome, string subdominio, string token);
        ResultadoCupomModels AdicionarCupomPorcentagem(string codigo, decimal valor, string nome, string subdominio, string token);
        ResultadoCupomModels AdicionarCupomProduto(string codigo, string codigoProduto, string nome, string subdominio, string token);
    }
}
