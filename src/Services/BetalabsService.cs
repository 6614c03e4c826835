/*
 * Fronts the Betalabs order, client and coupon services, with each call carrying the store's
 * subdomain and token. Listing and validation pass straight through. The three typed coupon
 * methods feed one private builder, which pairs a single-use coupon with a price group describing
 * the discount and sends both together to the coupon service.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class BetalabsService : IBetalabsService
    {
        private readonly PedidoBetalabsService _pedidoBetalabsService;
        private readonly CupomBetalabsService _cupomBetalabsService;
        private readonly ClienteBetalabsService _clienteBetalabsService;

        public BetalabsService(
         PedidoBetalabsService pedidoBetalabsService,
         CupomBetalabsService cupomBetalabsService,
         ClienteBetalabsService clienteBetalabsService
            )
        {
            _pedidoBetalabsService = pedidoBetalabsService;
            _cupomBetalabsService = cupomBetalabsService;
            _clienteBetalabsService = clienteBetalabsService;
        }

        public PedidoBetalabsModels ListarPedido(string subdominio, string token, long offset)
        {
            return _pedidoBetalabsService.Listar(subdominio, token, offset);
        }

        public ClienteBetalabsModels ListarCliente(string subdominio, string token, long offset)
        {
            return _clienteBetalabsService.Listar(subdominio, token, offset);
        }

        public CupomBetalabsModels ListarCupom(string subdominio, string token, long offset)
        {
            return _cupomBetalabsService.Listar(subdominio, token, offset);
        }

        /// <summary>
        /// Calls the same listing as ListarCupom with the same arguments, so both return the same
        /// data.
        /// </summary>
        public CupomBetalabsModels ObterCupom(string subdominio, string token, long offset)
        {
            return _cupomBetalabsService.Listar(subdominio, token, offset);
        }

        public ResultadoCupomModels AdicionarCupom(CupomAddBetalabsModels cupom, KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels> grupo, string subdominio, string token)
        {
            return _cupomBetalabsService.Adicionar(cupom, grupo, subdominio, token);
        }

        public ResultadoCupomModels AdicionarCupomFixo(string codigo, decimal valor, string nome, string subdominio, string token)
        {
            return AdicionarCupom(codigo, nome, valor, "fixed", null, subdominio, token);
        }

        public ResultadoCupomModels AdicionarCupomPorcentagem(string codigo, decimal valor, string nome, string subdominio, string token)
        {
            return AdicionarCupom(codigo, nome, valor, "percent", null, subdominio, token);
        }

        /// <summary>
        /// A product coupon is a 100 percent discount; the product id rides in the group's product
        /// entry, so the group type becomes product_discount.
        /// </summary>
        public ResultadoCupomModels AdicionarCupomProduto(string codigo, string codigoProduto, string nome, string subdominio, string token)
        {
            return AdicionarCupom(codigo, nome, 100, "percent", new GrupoPrecoProdutoAddBetalabsModels { product_id = codigoProduto }, subdominio, token);
        }

        /// <summary>
        /// Builds the price group and the coupon from one set of inputs. For AdicionarCupomFixo
        /// with valor 10, the group gets type order_discount and an order discount of type fixed,
        /// with discount and maximum_discount_amount both 10.
        /// </summary>
        private ResultadoCupomModels AdicionarCupom(string codigo, string nome, decimal valor, string tipo, GrupoPrecoProdutoAddBetalabsModels produto, string subdominio, string token)
        {
            // The group runs from today in Brasília time until five years later, both as
            // yyyy-MM-dd dates, with eligibility coupon_only and cumulative false.
            var grupoPreco = new GrupoPrecoAddBetalabsModels
            {
                description = nome,
                eligibility = "coupon_only",
                order_discount = new OrderDiscountGrupoPrecoAddBetalabsModels
                {
                    discount = valor,
                    maximum_discount_amount = valor,
                    type = tipo
                },
                type = produto == null ? "order_discount" : "product_discount",
                priority = 1,
                cumulative = false,
                valid_until = Util.DataHoraBrasilia.AddYears(5).ToString("yyyy-MM-dd"),
                valid_from = Util.DataHoraBrasilia.ToString("yyyy-MM-dd")
            };

            // The coupon may be used once overall and once per client, and copies the group's
            // dates so both expire together.
            var cupom = new CupomAddBetalabsModels
            {
                active = 1,
                code = codigo,
                description = nome,
                max_use = 1,
                max_use_per_client = 1,
                eligibility = "all",
                valid_until = grupoPreco.valid_until,
                valid_from = grupoPreco.valid_from
            };

            // The group and the optional product travel as a key-value pair; the product is null
            // for fixed and percentage coupons.
            return _cupomBetalabsService.Adicionar(cupom, new KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels>(grupoPreco, produto), subdominio, token);
        }

        /// <summary>
        /// Token validity is probed through the order service.
        /// </summary>
        public bool ValidarApi(string subdominio, string token)
        {
            return _pedidoBetalabsService.ValidarAPI(subdominio, token);
        }
    }
}
