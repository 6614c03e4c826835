/*
 * Creates discount coupons in a Shopify store and reads its customers and orders, with every call
 * taking the store's ConfiguracaoModels. Each coupon method first creates a price rule, then
 * creates a discount code bound to the Id of that rule, and returns the coupon code it was given.
 * The four coupon kinds differ only in the rule fields: target type, allocation, value type,
 * product restriction and usage limit. Customer and order listings are passed straight through
 * from the partner services.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class ShopifyParceiroService : IShopifyParceiroService
    {
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService;
        private readonly RegraDescontoService _regraDescontoService;
        private readonly PedidoService _pedidoService;
        private readonly IPremioService _premioService;
        public ShopifyParceiroService(ClienteService clienteService, CupomService cupomService, RegraDescontoService regraDescontoService,
                                               PedidoService pedidoService,
                                               IPremioService premioService)
        {
            _clienteService = clienteService;
            _cupomService = cupomService;
            _pedidoService = pedidoService;
            _regraDescontoService = regraDescontoService;
            _premioService = premioService;
        }

        /// <summary>
        /// Grants 100% off shipping through a percentage rule of -100 aimed at shipping_line. The
        /// discount is allocated to each line, limited to one use in total and once per customer,
        /// and titled with the coupon code.
        /// </summary>
        public string AdicionarCupomFreteGratis(ConfiguracaoModels configuracao, string codigoCupom)
        {
            // Order matters: the discount code can only be created after this call returns,
            // because it needs the new rule's Id. StartsAt uses Util.DataHoraBrasilia while EndsAt
            // is local time plus twenty years.
            var regrasDescontoRetornoModels = _regraDescontoService.Adicionar(configuracao, new RegrasDescontoModels
            {
                PriceRule = new RegraDescontoModels
                {
                    AllocationMethod = "each",
                    CustomerSelection = "all",
                    EndsAt = System.DateTime.Now.AddYears(20),
                    StartsAt = Util.DataHoraBrasilia,
                    OncePerCustomer = true,
                    TargetSelection = "all",
                    TargetType = "shipping_line",
                    Title = codigoCupom,
                    Value = -100.00,
                    ValueType = "percentage",
                    UsageLimit = "1"
                }
            });

            _cupomService.Adicionar(configuracao, new CupomModels
            {
                DiscountCode = new DiscountCodeCupomModels
                {
                    Code = codigoCupom,
                    PriceRuleId = regrasDescontoRetornoModels.PriceRule.Id.ToString()
                }
            });

            return codigoCupom;
        }

        /// <summary>
        /// Takes a fixed amount off only the given product: TargetSelection is entitled, with
        /// Products holding codigoProduto, allocated across the entitled items and limited to one
        /// use in total. valorCupom is negated because rule values are sent as negatives, so 15
        /// becomes Value -15.
        /// </summary>
        public string AdicionarCupomProduto(ConfiguracaoModels configuracao, string codigoCupom, long codigoProduto, double valorCupom)
        {
            var regrasDescontoRetornoModels = _regraDescontoService.Adicionar(configuracao, new RegrasDescontoModels
            {
                PriceRule = new RegraDescontoModels
                {
                    AllocationMethod = "across",
                    CustomerSelection = "all",
                    EndsAt = System.DateTime.Now.AddYears(20),
                    StartsAt = Util.DataHoraBrasilia,
                    OncePerCustomer = true,
                    TargetSelection = "entitled",
                    TargetType = "line_item",
                    Products = new List<long>
                    {
                        codigoProduto
                    },
                    Title = codigoCupom,
                    Value = -valorCupom,
                    ValueType = "fixed_amount",
                    UsageLimit = "1"
                }
            });

            _cupomService.Adicionar(configuracao, new CupomModels
            {
                DiscountCode = new DiscountCodeCupomModels
                {
                    Code = codigoCupom,
                    PriceRuleId = regrasDescontoRetornoModels.PriceRule.Id.ToString()
                }
            });

            return codigoCupom;
        }

        /// <summary>
        /// Applies a percentage off all line items, so valorCupom 10 becomes Value -10, meaning 10%
        /// off. Unlike the shipping and product coupons, no UsageLimit is set, so only the
        /// once-per-customer flag limits reuse.
        /// </summary>
        public string AdicionarCupomPorcentagem(ConfiguracaoModels configuracao, string codigoCupom, double valorCupom)
        {
            var regrasDescontoRetornoModels = _regraDescontoService.Adicionar(configuracao, new RegrasDescontoModels
            {
                PriceRule = new RegraDescontoModels
                {
                    AllocationMethod = "across",
                    CustomerSelection = "all",
                    EndsAt = System.DateTime.Now.AddYears(20),
                    StartsAt = Util.DataHoraBrasilia,
                    OncePerCustomer = true,
                    TargetSelection = "all",
                    TargetType = "line_item",
                    Title = codigoCupom,
                    Value = -valorCupom,
                    ValueType = "percentage"
                }
            });

            _cupomService.Adicionar(configuracao, new CupomModels
            {
                DiscountCode = new DiscountCodeCupomModels
                {
                    Code = codigoCupom,
                    PriceRuleId = regrasDescontoRetornoModels.PriceRule.Id.ToString()
                }
            });

            return codigoCupom;
        }

        /// <summary>
        /// Spreads a fixed amount across all line items, so valorCupom 25 becomes Value -25. Like
        /// the percentage coupon, it sets no UsageLimit.
        /// </summary>
        public string AdicionarCupomValorFixo(ConfiguracaoModels configuracao, string codigoCupom, double valorCupom)
        {
            var regrasDescontoRetornoModels = _regraDescontoService.Adicionar(configuracao, new RegrasDescontoModels
            {
                PriceRule = new RegraDescontoModels
                {
                    AllocationMethod = "across",
                    CustomerSelection = "all",
                    EndsAt = System.DateTime.Now.AddYears(20),
                    StartsAt = Util.DataHoraBrasilia,
                    OncePerCustomer = true,
                    TargetSelection = "all",
                    TargetType = "line_item",
                    Title = codigoCupom,
                    Value = -valorCupom,
                    ValueType = "fixed_amount"
                }
            });


            _cupomService.Adicionar(configuracao, new CupomModels
            {
                DiscountCode = new DiscountCodeCupomModels
                {
                    Code = codigoCupom,
                    PriceRuleId = regrasDescontoRetornoModels.PriceRule.Id.ToString()
                }
            });

            return codigoCupom;
        }

        /// <summary>
        /// Returns the customer listing exactly as the partner service gives it, as the full pair.
        /// </summary>
        public KeyValuePair<string, ClientesModels> Clientes(ConfiguracaoModels configuracao)
        {
            return _clienteService.Listar(configuracao);
        }

        public KeyValuePair<string, PedidosModels> Vendas(ConfiguracaoModels configuracao)
        {
            return _pedidoService.Listar(configuracao);
        }

        /// <summary>
        /// Checks the connection by listing customers and reporting whether any exist, so a store
        /// with zero customers returns false.
        /// </summary>
        public bool ValidarApi(ConfiguracaoModels configuracao)
        {
            return _clienteService.Listar(configuracao).Value.Customers.Any();
        }
    }
}
