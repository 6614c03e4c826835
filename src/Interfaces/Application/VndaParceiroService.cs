/*
 * Contract for the partner store API used by ResgatarVndaService and other callers. Every call
 * takes the store token and domain. It covers paged customer and order listing, an API check, and
 * four coupon-creation calls that each return the created CupomModels, whose Id the redemption
 * flow records.
 */
using System.Collections.Generic;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

    public interface IVndaParceiroService : IBaseAppService
    {
        IList<ClienteModels> ListarClientes(string token, string dominio, int pagina = 1, string email = null);

        /// <summary>
        /// Orders are filtered by status and a search date, and the page defaults to 1.
        /// </summary>
        IList<PedidoModels> ListarPedidos(string token, string dominio, string status, DateTime dataPesquisa, int pagina = 1);

        bool ValidarApi(string token, string dominio);

        CupomModels AdicionarCupomFrete(string token, string dominio, string codigo, string nome);

        CupomModels AdicionarCupomFixo(string token, string dominio, string codigo, decimal valor, string nome);

        CupomModels AdicionarCupomPorcentagem(string token, string dominio, string codigo, decimal valor, string nome);

        CupomModels AdicionarCupomProduto(string token, string dominio, string codigo, string nome, string produtoId);

    }
}
