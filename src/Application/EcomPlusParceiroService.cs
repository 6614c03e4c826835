/*
 * Builds single-use discount coupons for an e-commerce partner and passes them to the coupon
 * service, and hands customer listing, order listing and an API credential check straight to the
 * customer and order services. Each coupon method fills a CupomModels with the caller's code, a
 * discount type (percentage or fixed), where it applies (subtotal or freight), and UsageLimit and
 * TotalUsageLimit both set to 1. It then calls _cupomService.Adicionar with the caller's
 * configuration. Postgres errors become exceptions built with the _localizers map from
 * BaseService, other errors are wrapped without it, and on success the caller's code is returned
 * unchanged.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using Newtonsoft.Json.Linq;
using System;


namespace LordaVio.Shared.Domain.Application
{
    public class EcomPlusParceiroService : BaseService, IEcomPlusParceiroService
    {
        readonly CupomService _cupomService;
        readonly PedidoService _pedidoService;
        readonly ClienteService _clienteService;

        /// <summary>
        /// The three services are stored as given and never replaced; a null argument only shows up
        /// later, when a method that uses that service runs.
        /// </summary>
        public EcomPlusParceiroService(CupomService cupomService, PedidoService pedidoService, ClienteService clienteService)
        {
            _cupomService = cupomService;
            _pedidoService = pedidoService;
            _clienteService = clienteService;
        }

        /// <summary>
        /// valorCupom becomes the Value of a percentage discount on the subtotal, so 15 is sent as
        /// Type percentage with Value 15. acumulativo is passed as CumulativeDiscount.
        /// </summary>
        public string AdicionarCupomPorcentagem(ConfiguracaoModels configuracao, string codigoCupom, decimal valorCupom, bool acumulativo)
        {

            try
            {

                CupomModels cupomModels = new CupomModels()
                {
                    ValueName = codigoCupom,
                    Coupon = new CouponCupomModels()
                    {
                        CumulativeDiscount = acumulativo,
                        Discount = new DiscountCupomModels()
                        {
                            ApplyAt = "subtotal",
                            Type = "percentage",
                            Value = valorCupom
                        },
                        UsageLimit = 1,
                        TotalUsageLimit = 1
                    }
                };

                _cupomService.Adicionar(cupomModels, configuracao);



            }
            catch (Npgsql.PostgresException ex)
            {
                // This specific catch must stay ahead of the general one, because C# rejects a
                // catch for a derived type placed after a catch for Exception.
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex, _localizers);
            }
            catch (Exception ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex);
            }

            // Reached only when Adicionar did not throw. The string returned is the caller's own
            // codigoCupom, not anything produced by the coupon service.
            return codigoCupom;
        }

        /// <summary>
        /// Same as AdicionarCupomPorcentagem except that Type is fixed, so valorCupom is read as an
        /// amount rather than a percentage.
        /// </summary>
        public string AdicionarCupomValorFixo(ConfiguracaoModels configuracao, string codigoCupom, decimal valorCupom, bool acumulativo)
        {

            try
            {
                CupomModels cupomModels = new CupomModels()
                {
                    ValueName = codigoCupom,
                    Coupon = new CouponCupomModels()
                    {
                        CumulativeDiscount = acumulativo,
                        Discount = new DiscountCupomModels()
                        {
                            ApplyAt = "subtotal",
                            Type = "fixed",
                            Value = valorCupom
                        },
                        UsageLimit = 1,
                        TotalUsageLimit = 1
                    }
                };



                _cupomService.Adicionar(cupomModels, configuracao);
            }
            catch (Npgsql.PostgresException ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex, _localizers);
            }
            catch (Exception ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex);
            }


            return codigoCupom;
        }

        /// <summary>
        /// Gives 100 percent off the subtotal, with ProductsIds holding only codigoProduto. No
        /// value parameter is taken, so the discount size can't be changed by callers.
        /// </summary>
        public string AdicionarCupomProduto(ConfiguracaoModels configuracao, string codigoCupom, string codigoProduto, bool acumulativo)
        {

            try
            {

                CupomModels cupomModels = new CupomModels()
                {
                    ValueName = codigoCupom,
                    Coupon = new CouponCupomModels()
                    {
                        CumulativeDiscount = acumulativo,
                        Discount = new DiscountCupomModels()
                        {
                            ApplyAt = "subtotal",
                            Type = "percentage",
                            Value = 100
                        },
                        UsageLimit = 1,
                        ProductsIds = new System.Collections.Generic.List<string>
                        {
                            codigoProduto
                        },
                        TotalUsageLimit = 1
                    }
                };

                _cupomService.Adicionar(cupomModels, configuracao);
            }
            catch (Npgsql.PostgresException ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex, _localizers);
            }
            catch (Exception ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex);
            }

            return codigoCupom;
        }

        /// <summary>
        /// ApplyAt freight with Value 100 and Type percentage makes this a full shipping discount,
        /// not a subtotal discount.
        /// </summary>
        public string AdicionarCupomFreteGratis(ConfiguracaoModels configuracao, string codigoCupom, bool acumulativo)
        {

            try
            {

                CupomModels cupomModels = new CupomModels()
                {
                    ValueName = codigoCupom,
                    Coupon = new CouponCupomModels()
                    {
                        CumulativeDiscount = acumulativo,
                        Discount = new DiscountCupomModels()
                        {
                            ApplyAt = "freight",
                            Type = "percentage",
                            Value = 100
                        },
                        UsageLimit = 1,
                        TotalUsageLimit = 1
                    }
                };

                _cupomService.Adicionar(cupomModels, configuracao);
            }
            catch (Npgsql.PostgresException ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex, _localizers);
            }
            catch (Exception ex)
            {
                throw LordaVio.Shared.Domain.Helpers.UtilsService.ToException(ex);
            }

            return codigoCupom;
        }
        /// <summary>
        /// Plain pass-through with no try/catch, so service errors reach the caller unwrapped,
        /// unlike the coupon methods.
        /// </summary>
        public ClienteModels Clientes(ConfiguracaoModels configuracao)
        {
            return _clienteService.Listar(configuracao);
        }

        public PedidoModels Vendas(ConfiguracaoModels configuracao)
        {
            return _pedidoService.Listar(configuracao);
        }

        public bool ValidarApi(ConfiguracaoModels configuracao)
        {
            // Returns true only when the AccessToken from Autenticacao holds a non-whitespace
            // character; null, empty or all-space tokens give false.
            return !string.IsNullOrWhiteSpace(_pedidoService.Autenticacao(configuracao).AccessToken);
        }  
    }
}
