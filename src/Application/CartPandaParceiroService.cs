/*
 * Wraps separate order, customer and coupon services behind one partner-facing class for the
 * CartPanda platform, passing each call's store subdomain and access token through unchanged. The
 * coupon methods differ only in how they fill a CupomAddModels before handing it to the coupon
 * service's Criar. The listing methods forward paging and date filters. ValidarApi checks
 * credentials by listing customers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Services;
using LordaVio.Shared.Domain.Interfaces.Application;

namespace LordaVio.Shared.Domain.Application
{
    public class CartPandaParceiroService : BaseService, ICartPandaParceiroService
    {
        private readonly PedidoService _pedidoService;
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService;

        public CartPandaParceiroService(PedidoService pedidoService, ClienteService clienteService,
            CupomService cupomService) 
        { 
            _pedidoService = pedidoService;
            _clienteService = clienteService;
            _cupomService = cupomService;
        }
        /// <summary>
        /// The free-shipping coupon sets only the code and type; Discount is left at its default
        /// because the type alone defines the benefit.
        /// </summary>
        public CupomDataModels AdicionarCupomFrete(string subdominio, string token, string codigo)
        {
            CupomAddModels input = new CupomAddModels { Code = codigo, Type = "free_shipping" };

            return _cupomService.Criar(input, subdominio, token);
        }

        /// <summary>
        /// valor is sent as a currency amount under the "fixed_amount" type; no range or sign check
        /// is made here.
        /// </summary>
        public CupomDataModels AdicionarCupomFixo(string subdominio, string token, string codigo, decimal valor)
        {
            CupomAddModels input = new CupomAddModels { Code = codigo, Type = "fixed_amount", Discount = valor };

            return _cupomService.Criar(input, subdominio, token);
        }

        /// <summary>
        /// The same Discount field as the fixed coupon is read as a percentage here because of the
        /// "percentage" type, so 10 means 10 percent off, not 10 units of currency.
        /// </summary>
        public CupomDataModels AdicionarCupomPorcentagem(string subdominio, string token, string codigo, decimal valor)
        {
            CupomAddModels input = new CupomAddModels { Code = codigo, Type = "percentage", Discount = valor };

            return _cupomService.Criar(input, subdominio, token);
        }

        /// <summary>
        /// A free-product coupon is a 100 percent discount limited to one product, built as a
        /// one-element list holding produtoId.
        /// </summary>
        public CupomDataModels AdicionarCupomProduto(string subdominio, string token, string codigo, string produtoId)
        {
            CupomAddModels input = new CupomAddModels { Code = codigo, Type = "percentage", Discount = 100, AppliesTo = "specific_products", AppliesToSpecificProduct = new List<string>() { produtoId } };

            return _cupomService.Criar(input, subdominio, token);
        }

        public ClienteModels ListarCliente(string subdominio, string token, int page = 1, DateTime? dataPesquisa = null)
        {
            return _clienteService.Listar(subdominio, token, page, dataPesquisa);
        }

        /// <summary>
        /// dataPesquisa is sent as createdAtMax, an upper bound on order creation time, not as a
        /// lower bound or exact day.
        /// </summary>
        public PedidoModels ListarPedidos(string subdominio, string token, DateTime dataPesquisa, string status, int page = 1)
        {
            return _pedidoService.Listar(subdominio: subdominio, token: token, page: page, status: status, createdAtMax: dataPesquisa);
        }

        /// <summary>
        /// Credentials count as valid only when the listing returns at least one customer, so a
        /// store with no customers yields false even if the token is accepted.
        /// </summary>
        public bool ValidarApi(string subdominio, string token)
        {
            var result = _clienteService.Listar(subdominio, token).Customers.Any();
            return result;
        }
    }
}
