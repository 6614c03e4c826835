/*
 * Turns an award into a coupon on a store's e-commerce API and records the redemption, and passes
 * script, product, order, customer, coupon and auth calls through to dedicated API services.
 * Coupon picks one of four coupon builders by the award's category. Each builder reads the store's
 * membro record for its subdomain and API key, creates the coupon and, for shipping and product
 * coupons, then links it. With a code in hand, Coupon calls _motorDePontoService.Resgatar and only
 * after that saves a PremioCupom. OrderFilter copies API orders into view models, and
 * OrderFilterStatus pages through statuses until a page comes back empty.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Most public members forward straight to one injected API service. The coupon builders and
    /// Coupon hold the redemption logic, and OrderFilter and OrderFilterStatus reshape or gather
    /// API results.
    /// </summary>
    public class TrayService : ITrayService
    {
        private readonly AuthService _authService;
        private readonly CouponService _couponService;
        private readonly CustomerService _customerService;
        private readonly OrdersService _ordersService;
        private readonly ProductsService _productsService;
        private readonly ScriptsService _scriptsService;
        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;
        private readonly IMembroGrupoRepository _membroGrupoRepository;

        public TrayService(
            AuthService authService,
            CouponService couponService,
            CustomerService customerService,
            OrdersService ordersService,
            ProductsService productsService,
            ScriptsService scriptsService,
            IPremioService premioService,
            IMotorDePontoService motorDePontoService,
            IPremioCupomService premioCupomService,

            IMembroGrupoRepository membroGrupoRepository)
            
        {
            _authService = authService;
            _couponService = couponService;
            _customerService = customerService;
            _ordersService = ordersService;
            _productsService = productsService;
            _scriptsService = scriptsService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;

            _membroGrupoRepository = membroGrupoRepository;
        }


        /// <summary>
        /// Creates a fixed-amount coupon of type "$" that uses the award value as the discount, and
        /// returns the generated code. The API response is not read, so the code returned is the
        /// one built locally.
        /// </summary>
        private string CadastrarCupomValorCheio(FilterTrayViewModels obj, AddCouponTrayModels coupon)
        {
            // The membro record found for the store in the configured group supplies the
            // subdomain, used as both API address and auth subdomain, and the API key for the
            // call. With no record the method throws before building anything.
            var membro = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroTrayId);
            if (membro == null)
            {
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");
            }

            // The code comes from GerarCupomHelper using the document. The value is formatted with
            // the invariant culture so a decimal point is always sent: 12.5 becomes "12.5", not
            // "12,5" under a Brazilian culture.
            var newCoupon = new AddDataCouponModels()
            {
                code = GerarCupomHelper.GerarPor(coupon.Document),
                type = "$",
                description = coupon.Description,
                value = coupon.Value.ToString(CultureInfo.InvariantCulture)

            };
            // Page and Filters are taken from the caller's filter object and passed on unchanged.
            _couponService.CouponAdd(new ParameterModels()
            {
                ApiAddress = membro.SubdominioParceiro,
                Page = obj.Page,
                Filters = obj.Filters,

                ParameterAuth = new ParameterAuthModels(membro.ApiKeyParceiro, membro.SubdominioParceiro)
            }, new AddCouponModels()
            {
                DiscountCoupon = newCoupon
            });

            return newCoupon.code;
        }

        /// <summary>
        /// Follows the same flow as CadastrarCupomValorCheio but uses type "%", so the award value
        /// is sent as a percentage: a value of 10 is sent as a 10 percent coupon.
        /// </summary>
        private string CadastrarCupomEmPorcentagem(FilterTrayViewModels obj, AddCouponTrayModels coupon)
        {
            var membro = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroTrayId);
            if (membro == null)
            {
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");
            }

            var newCoupon = new AddDataCouponModels()
            {
                code = GerarCupomHelper.GerarPor(coupon.Document),
                type = "%",
                description = coupon.Description,
                value = coupon.Value.ToString(CultureInfo.InvariantCulture)
            };
            _couponService.CouponAdd(new ParameterModels()
            {
                ApiAddress = membro.SubdominioParceiro,
                Page = obj.Page,
                Filters = obj.Filters,

                ParameterAuth = new ParameterAuthModels(membro.ApiKeyParceiro, membro.SubdominioParceiro)
            }, new AddCouponModels()
            {
                DiscountCoupon = newCoupon
            });

            return newCoupon.code;
        }

        /// <summary>
        /// Free shipping is sent as a percentage coupon worth 0.00, so the coupon itself carries no
        /// price discount. The shipping benefit comes from the relation added after the coupon is
        /// created.
        /// </summary>
        public string CadastrarCupomFreteGratis(FilterTrayViewModels obj, AddCouponTrayModels coupon)
        {
            var membro = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroTrayId);
            if (membro == null)
            {
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");
            }

            // One parameter object serves both calls, so the coupon and its relation go to the
            // same store with the same credentials.
            var parameter = new ParameterModels()
            {
                ApiAddress = membro.SubdominioParceiro,
                Page = obj.Page,
                Filters = obj.Filters,

                ParameterAuth = new ParameterAuthModels(membro.ApiKeyParceiro, membro.SubdominioParceiro)
            };
            var newCoupon = new AddDataCouponModels()
            {
                code = GerarCupomHelper.GerarPor(coupon.Document),
                type = "%",
                description = coupon.Description,
                value = "0.00"
            };
            var result = _couponService.CouponAdd(parameter, new AddCouponModels()
            {
                DiscountCoupon = newCoupon
            });
            // Must follow CouponAdd, because it links the shipping relation to the id the API
            // returned for the new coupon.
            _couponService.CouponAddRelationShipping(parameter, result?.Id);

            return newCoupon.code;
        }

        /// <summary>
        /// Builds a 100 percent coupon bound to one product found by reference. When called from
        /// Coupon, the reference is the award's Sku.
        /// </summary>
        public string CadastrarCupomProduto(FilterTrayViewModels obj, AddCouponTrayModels coupon)
        {
            // An empty list throws before any lookup or API call.
            if (!coupon.ProductId.Any())
            {
                throw new Exception("Nenhum prêmio encontrado.");
            }

            var membro = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroTrayId);
            if (membro == null)
            {
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");
            }

            // The ids become one comma-separated reference filter, so ["A1", "B2"] gives "A1,B2".
            // This search replaces the caller's filters, while the coupon calls further down use
            // the caller's filters again.
            var reference = string.Join(",", coupon.ProductId.ToList());
            var parameter = new ParameterModels()
            {
                ApiAddress = membro.SubdominioParceiro,
                Page = obj.Page,
                Filters = new Dictionary<string, string>
                {
                    { "reference", reference }
                },

                ParameterAuth = new ParameterAuthModels(membro.ApiKeyParceiro, membro.SubdominioParceiro)
            };
            // A null response or one without products throws the same message as an empty input.
            var productss = _productsService.ProductFilter(parameter);
            if (productss == null || !productss.Products.Any())
            {
                throw new Exception("Nenhum prêmio encontrado.");
            }

            var product = new DiscountCouponProductModels()
            {
                DiscountCouponProduct = new List<DataDiscountCouponProductModels>
                {
                    new DataDiscountCouponProductModels()
                    {
                        // Only the first product returned is linked, even when several references
                        // were searched.
                        product_id = productss.Products.FirstOrDefault().Product.Id
                    }
                }
            };
            var param = new ParameterModels()
            {
                ApiAddress = membro.SubdominioParceiro,
                Page = obj.Page,
                Filters = obj.Filters,

                ParameterAuth = new ParameterAuthModels(membro.ApiKeyParceiro, membro.SubdominioParceiro)
            };
            // The value "100.00" with type "%" gives the full discount, which the relation below
            // restricts to the linked product.
            var newCoupon = new AddDataCouponModels()
            {
                code = GerarCupomHelper.GerarPor(coupon.Document),
                type = "%",
                description = coupon.Description,
                value = "100.00"
            };
            var result = _couponService.CouponAdd(param, new AddCouponModels()
            {
                DiscountCoupon = newCoupon
            });
            // Uses the id returned by CouponAdd, so these two calls must stay in this order.
            _couponService.CouponAddRelationProduct(param, result?.Id, product);

            return newCoupon.code;
        }

        /// <summary>
        /// Wraps a code in a single-entry map, {"code": code}. Coupon serializes it as the sale
        /// detail JSON and also returns it to the caller.
        /// </summary>
        private IDictionary<string, string> GetCoupon(string code)
        {
            return new Dictionary<string, string>()
            {
                { "code", code }
            };
        }

        /// <summary>
        /// Redeems an award in three steps: create the coupon on the store, register it with
        /// _motorDePontoService, then save the local PremioCupom. A failure at any step throws, and
        /// the later steps do not run.
        /// </summary>
        public IDictionary<string, string> Coupon(Guid awardId, string document, Guid storeId, MembroCliente member)
        {
            try
            {
                // A missing award, or one with a blank name, throws before any coupon is created.
                var award = _premioService.ObterId(new Premio() { Id = awardId });
                if (award == null || string.IsNullOrWhiteSpace(award.Nome))
                {
                    throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
                }

                var obj = new FilterTrayViewModels() { StoreId = storeId };
                string code = "";
                string type = "";
                int typeId = 0;
                // Util.TypeAwardByStr maps the category id to a string that picks the branch. Each
                // branch sets the code, the label stored as TipoDescricao and the numeric Tipo:
                // "discount" 1, "fixed" 2, "free-shipping" 3, "other" 4. Any other string matches
                // no case and leaves the code empty.
                var tipoCupom = Util.TypeAwardByStr(award.PremioCategoriaId);
                switch (tipoCupom)
                {
                    case "fixed":
                        code = CadastrarCupomValorCheio(obj, new AddCouponTrayModels()
                        {
                            Description = award.Nome,
                            Document = document,
                            Value = award.ValorCupom
                        }); type = "Valor (R$)"; typeId = 2;
                        break;
                    case "discount":
                        code = CadastrarCupomEmPorcentagem(obj, new AddCouponTrayModels()
                        {
                            Description = award.Nome,
                            Document = document,
                            Value = award.ValorCupom
                        }); type = "Desconto (%)"; typeId = 1;
                        break;
                    case "free-shipping":
                        code = CadastrarCupomFreteGratis(obj, new AddCouponTrayModels()
                        {
                            Description = award.Nome,
                            Document = document,
                            Value = award.ValorCupom
                        }); type = "Frete grátis"; typeId = 3;
                        break;
                    case "other":
                        // A product award needs a Sku, which becomes the only product reference
                        // searched.
                        if (string.IsNullOrWhiteSpace(award.Sku))
                        {
                            throw new Exception("Nenhum prêmio encontrado.");
                        }

                        code = CadastrarCupomProduto(obj, new AddCouponTrayModels()
                        {
                            Description = award.Nome,
                            Document = document,
                            Value = award.ValorCupom,
                            ProductId = new List<string> { award.Sku }
                        }); type = "Produto"; typeId = 4;
                        break;
                }

                // Stops on an unmatched category or a builder that returned no code, before
                // Resgatar is called.
                if (string.IsNullOrWhiteSpace(code))
                {
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");
                }

                // Registration happens only after the coupon exists on the store and carries its
                // code and the sale detail JSON. ResponsavelCadastro records the store id and
                // document the request came from.
                var request = _motorDePontoService.Resgatar(new MotorDePonto()
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardId,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = code,
                    DetalheVenda = JsonConvert.SerializeObject(GetCoupon(code)),
                    LocalVenda = SettingsEnum.LocalVenda.RESGATE_CLIENTE,
                    Parceiro = SettingsEnum.Parceiros.TRAY
                });

                // An unsuccessful result throws before the local record is written, so no
                // PremioCupom is saved for a rejected redemption.
                if (!request.Sucesso)
                {
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");
                }

                // Saves the generated coupon for the member with UsoMaximo 1 and DataResgate from
                // Util.DataHoraBrasilia. member.Id must parse as a Guid, or Guid.Parse throws here
                // after Resgatar has already succeeded.
                _premioCupomService.Adicionar(new PremioCupom()
                {
                    Ativo = false,
                    Codigo = code,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = type,
                    Documento = document,
                    Tipo = typeId,
                    Valor = award.ValorCupom,
                    PremioId = awardId,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = award.Descricao,
                    ResponsavelCadastro = document
                });

                return GetCoupon(code);
            }
            catch (Exception)
            {
                // Rethrows the same exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// The script, product, customer, coupon and auth members from here on forward the caller's
        /// parameters directly to their API service and return its result.
        /// </summary>
        public string ScriptAdd(ParameterModels parameter, AddScriptModels obj)
        {
            return _scriptsService.ScriptAdd(parameter, obj);
        }
        public void ScriptUpdate(ParameterModels parameter, AddScriptModels obj, string id)
        {
            _scriptsService.ScriptUpdate(parameter, obj, id);
        }

        public ProductModels ProductFilter(ParameterModels parameter)
        {
            return _productsService.ProductFilter(parameter);
        }
        public ObjectProductModels ProductFilter(ParameterModels parameter, string code)
        {
            return _productsService.ProductFilter(parameter, code);
        }

        /// <summary>
        /// Copies one page of API orders into view models. TotalRegistros is the API paging total,
        /// so it can exceed the number of orders actually added to Orders.
        /// </summary>
        public OrderTrayViewModels OrderFilter(ParameterModels parameter)
        {
            var ret = _ordersService.OrderFilter(parameter);
            var result = new OrderTrayViewModels()
            {
                TotalRegistros = ret.Paging.Total
            };

            foreach (var itemOrders in ret.Orders)
            {
                // If the base fields of an order fail to copy, the outer try logs the message and
                // skips that order, then moves on to the next one.
                try
                {
                    var itemOrder = new DataOrderTrayModels()
                    {
                        AccessCode = itemOrders.Order.AccessCode,
                        CustomerId = itemOrders.Order.CustomerId,
                        Date = itemOrders.Order.Date,
                        Discount = itemOrders.Order.Discount,
                        DiscountCoupon = itemOrders.Order.DiscountCoupon,
                        EstimatedDeliveryDate = itemOrders.Order.EstimatedDeliveryDate,
                        ExternalCode = itemOrders.Order.ExternalCode,
                        Extensions = itemOrders.Order.Extensions,
                        Id = itemOrders.Order.Id,
                        IdQuotation = itemOrders.Order.IdQuotation,
                        MlOrder = itemOrders.Order.MlOrder,
                        IsTraceable = itemOrders.Order.IsTraceable,
                        Modified = itemOrders.Order.Modified,
                        PartialTotal = itemOrders.Order.PartialTotal,
                        PaymentDate = itemOrders.Order.PaymentDate,
                        PaymentForm = itemOrders.Order.PaymentForm,
                        PaymentMethodRate = itemOrders.Order.PaymentMethodRate,
                        PointSale = itemOrders.Order.PointSale,
                        SendingCode = itemOrders.Order.SendingCode,
                        SessionId = itemOrders.Order.SessionId,
                        Shipment = itemOrders.Order.Shipment,
                        ShipmentIntegrator = itemOrders.Order.ShipmentIntegrator,
                        ShipmentDate = itemOrders.Order.ShipmentDate,
                        ShipmentValue = itemOrders.Order.ShipmentValue,
                        Status = itemOrders.Order.Status,
                        Taxes = itemOrders.Order.Taxes,
                        Total = itemOrders.Order.Total,
                        TotalComission = itemOrders.Order.TotalComission,
                        TotalComissionUser = itemOrders.Order.TotalComissionUser,
                        Value1 = itemOrders.Order.Value1
                    };

                    // Each nested section has its own try. A failure in one section, such as a
                    // null OrderStatus or a null collection, is logged and that section stays as
                    // the model created it, while the other sections are still copied.
                    try
                    {
                        // A missing issuer produces an issuer object with null fields instead of
                        // an exception.
                        itemOrder.InvoiceIssuer = new InvoiceIssuerOrderModels()
                        {
                            Application = itemOrders.Order.InvoiceIssuer != null ? itemOrders.Order.InvoiceIssuer.Application : null,
                            Url = itemOrders.Order.InvoiceIssuer != null ? itemOrders.Order.InvoiceIssuer.Url : null
                    };
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    try
                    {
                        foreach (var subItemOrderInvoice in itemOrders.Order.OrderInvoice)
                        {
                            itemOrder.OrderInvoice.Add(new OrderInvoiceOrderModels()
                            {
                                Id = subItemOrderInvoice.Id,
                                Link = subItemOrderInvoice.Link
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    try
                    {
                        foreach (var subItemOrderInvoice in itemOrders.Order.OrderTransactions)
                        {
                            itemOrder.OrderTransactions.Add(new OrderTransactionOrderModels()
                            {
                                UrlPayment = subItemOrderInvoice.UrlPayment
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    try
                    {
                        itemOrder.OrderStatus = new OrderStatusOrderModels()
                        {
                            AllowEditOrder = itemOrders.Order.OrderStatus.AllowEditOrder,
                            Background = itemOrders.Order.OrderStatus.Background,
                            Default = itemOrders.Order.OrderStatus.Default,
                            Description = itemOrders.Order.OrderStatus.Description,
                            Id = itemOrders.Order.OrderStatus.Id,
                            ShowBackoffice = itemOrders.Order.OrderStatus.ShowBackoffice,
                            ShowStatusCentral = itemOrders.Order.OrderStatus.ShowStatusCentral,
                            Status = itemOrders.Order.OrderStatus.Status,
                            Type = itemOrders.Order.OrderStatus.Type
                        };
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    try
                    {
                        foreach (var subItemRetProductsSold in itemOrders.Order.ProductsSold)
                        {
                            itemOrder.ProductsSold.Add(new ProductsSoldOrderModels()
                            {
                                Id = subItemRetProductsSold.Id
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    try
                    {
                        foreach (var subItemRetPayment in itemOrders.Order.Payment)
                        {
                            itemOrder.Payment.Add(new PaymentOrderModels()
                            {
                                Id = subItemRetPayment.Id
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                    result.Orders.Add(itemOrder);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Collects order statuses from every page, starting at parameter.Page and stopping at the
        /// first empty page. Each OrderStatus.Id is kept once, and the first one seen wins: pages
        /// [1,2], [2,3] and [] give 1, 2, 3.
        /// </summary>
        public OrdersStatusModels OrderFilterStatus(ParameterModels parameter)
        {
            var result = new OrdersStatusModels();
            while (true)
            {
                var rets = _ordersService.OrderFilterStatus(parameter);
                foreach (var item in rets.OrdersStatus)
                {
                    if (!result.OrdersStatus.Any(x => x.OrderStatus.Id == item.OrderStatus.Id))
                    {
                        result.OrdersStatus.Add(item);
                    }
                }

                // This check comes after the merge, so the empty page is the last request made.
                if (!rets.OrdersStatus.Any())
                {
                    break;
                }
                // Advances the caller's own parameter object, so after the call its Page points at
                // the empty page.
                parameter.Page = parameter.Page + 1;
            }
            return result;
        }

        public long CustomerTotal(ParameterModels parameter)
        {
            return _customerService.CustomerTotal(parameter);
        }
        public CustomerModels CustomerFilter(ParameterModels parameter)
        {
            return _customerService.CustomerFilter(parameter);
        }
        public ObjectCustomerModels CustomerFilterId(ParameterModels parameter, string id)
        {
            return _customerService.CustomerFilterId(parameter, id);
        }
        public void CustomerAdd(ParameterModels parameter, CustomerAddModels data, string token = null)
        {
            _customerService.CustomerAdd(parameter, data, token);
        }

        public CouponModels CouponFilter(ParameterModels parameter)
        {
            return _couponService.CouponFilter(parameter);
        }
        public ObjectCouponModels CouponFilterById(ParameterModels parameter, string couponId)
        {
            return _couponService.CouponFilterById(parameter, couponId);
        }
        public ResultMessageModels CouponAdd(ParameterModels parameter, AddCouponModels obj)
        {
            return _couponService.CouponAdd(parameter, obj);
        }
        public ResultMessageModels CouponAddRelationShipping(ParameterModels parameter, string couponId)
        {
            return _couponService.CouponAddRelationShipping(parameter, couponId);
        }
        public ResultMessageModels CouponAddRelationProduct(ParameterModels parameter, string couponId, DiscountCouponProductModels obj)
        {
            return _couponService.CouponAddRelationProduct(parameter, couponId, obj);
        }

        public InfoModels AuthInfo(ParameterModels parameter)
        {
            return _authService.AuthInfo(parameter);
        }
        /// <summary>
        /// Asks the auth service to authenticate with only the given address and code, leaving the
        /// API key and subdomain null. Only a response code of exactly 200 counts as valid.
        /// </summary>
        public bool ValidApi(ParameterModels parameter)
        {
            var ret = _authService.Auth(new ParameterAuthModels(null, null)
            {
                ApiAddress = parameter.ApiAddress,
                Code = parameter.ParameterAuth.Code
            });
            return ret.Code == 200;
        }
    }
}
