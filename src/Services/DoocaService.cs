/*
 * Connects reward redemption to an external store partner through injected CouponService,
 * CustomerService, OrderService and ProductService clients. Public methods either forward a
 * caller-supplied API key or token to those clients, or build single-use coupon requests from
 * AddCouponDoocaModels. Coupon is the main flow: it loads the Premio, picks a coupon kind from its
 * category, creates the coupon with the partner key of the store's MembroGrupo, records the
 * redemption through IMotorDePontoService, then saves a PremioCupom. The private coupon builders
 * look that key up themselves, while the public ones take it as an argument.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Services
{
    public class DoocaService : IDoocaService
    {
        /// <summary>
        /// These are the partner API clients, held as concrete classes. The domain services and the
        /// repository below serve the coupon-building and redemption paths.
        /// </summary>
        private readonly CouponService _couponService;
        private readonly CustomerService _customerService;
        private readonly OrderService _orderService;
        private readonly ProductService _productService;
        private readonly IPremioService _premioService;
        private readonly IMembroGrupoRepository _membroGrupoRepository;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;

        public DoocaService(
            CouponService couponService,
            CustomerService customerService,
            OrderService orderService,
            ProductService productService,
            IPremioService premioService,
            IMembroGrupoRepository membroGrupoRepository,
            IMotorDePontoService motorDePontoService,
            IPremioCupomService premioCupomService
        )
        {
            _couponService = couponService;
            _customerService = customerService;
            _orderService = orderService;
            _productService = productService;
            _premioService = premioService;
            _membroGrupoRepository = membroGrupoRepository;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }

        #region Adicionar Cupom

        /// <summary>
        /// Creates a single-use fixed-amount coupon with the given key. A nonblank codigoCupom is
        /// used as the code; otherwise one is generated from obj.Document.
        /// </summary>
        public DatumCouponModels AdicionarCupomValorFixo(string apiKey, AddCouponDoocaModels obj, string codigoCupom = null)
        {
            // The value is sent as text with a dot as separator. If Value prints as "12,5" under a
            // comma-decimal culture, the request carries "12.5".
            var valueString = obj.Value.ToString();
            valueString = valueString.Replace(",", ".");

            // The request carries exactly one code, so the partner creates one coupon code per
            // call.
            return _couponService.AdicionarCupom(apiKey, new CupomDiscountsAddModes
            {
                codes = new List<string> { string.IsNullOrWhiteSpace(codigoCupom) ? GerarCupomHelper.GerarPor(obj.Document) : codigoCupom },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = valueString,
                value_type = "fixed_amount"
            });
        }

        /// <summary>
        /// Same request as the fixed-amount builder but with value_type "percentage", so obj.Value
        /// is read as a percent; a Value of 15 is sent as "15".
        /// </summary>
        public DatumCouponModels AdicionarCupomPorcentagem(string apiKey, AddCouponDoocaModels obj, string codigoCupom = null)
        {
            return _couponService.AdicionarCupom(apiKey, new CupomDiscountsAddModes
            {
                codes = new List<string> { string.IsNullOrWhiteSpace(codigoCupom) ? GerarCupomHelper.GerarPor(obj.Document) : codigoCupom },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = obj.Value.ToString().Replace(",", "."),
                value_type = "percentage"
            });
        }

        /// <summary>
        /// Free-shipping coupons carry value "0" with is_free_freight set, so freight is the only
        /// benefit. The code is always generated from obj.Document.
        /// </summary>
        public DatumCouponModels AdicionarCupomFreteGratis(string apiKey, AddCouponDoocaModels obj)
        {
            return _couponService.AdicionarCupom(apiKey, new CupomDiscountsAddModes
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = true,
                single_use = true,
                value = "0",
                value_type = "percentage"
            });
        }

        /// <summary>
        /// Forwards the update for one coupon id to the partner client unchanged.
        /// </summary>
        public DatumCouponModels AtualizarCupom(string apiKey, string cupomId)
        {
            return _couponService.AtualizarCupom(apiKey, cupomId);
        }

        /// <summary>
        /// Turns the store's body script on or off by editing the AppendToBody text in the partner
        /// store settings, then writes the settings back.
        /// </summary>
        public void AdicionarScript(string apiKey, AddScriptDoocaViewModel obj)
        {
            // A null settings result means no store answered for this key, so the method throws
            // and nothing is written.
            var settings = _couponService.Info(apiKey);
            if (settings == null)
                throw new Exception("Nenhuma loja encontrada.");

            // With existing text, three cases are checked in order, and any other combination
            // leaves the text unchanged but still saves it. Inactive with the url_cdn plus
            // files/production/ path present swaps that path back to the marker string, so the
            // script URL no longer reaches the CDN. Active with neither form present appends
            // obj.Body on a new line. Empty text takes obj.Body as it is, whether Active is true
            // or false.
            if (!string.IsNullOrWhiteSpace(settings.AppendToBody))
            {
                // Active with the marker string present: the marker is replaced by the url_cdn
                // environment value plus files/production/, restoring the script source.
                if (obj.Active && settings.AppendToBody.Contains("_cdns.removed/"))
                    settings.AppendToBody = settings.AppendToBody.Replace("_cdns.removed/", RManager.GetEnvironmentVariable("url_cdn") + "files/production/");
                else if (!obj.Active && settings.AppendToBody.Contains(RManager.GetEnvironmentVariable("url_cdn") + "files/production/"))
                    settings.AppendToBody = settings.AppendToBody.Replace(RManager.GetEnvironmentVariable("url_cdn") + "files/production/", "_cdns.removed/");
                else if (obj.Active && !settings.AppendToBody.Contains("_cdns.removed/") && !settings.AppendToBody.Contains(RManager.GetEnvironmentVariable("url_cdn") + "files/production/"))
                    settings.AppendToBody = settings.AppendToBody + Environment.NewLine + obj.Body;
            }
            else
                settings.AppendToBody = obj.Body;

            // The settings are saved on every path that gets past the null check, even when the
            // text did not change.
            _couponService.InfoUpdate(apiKey, settings);
        }

        /// <summary>
        /// Product coupons give 100 percent off, limited to the single product in
        /// entitled_product_ids. The code is always generated from obj.Document.
        /// </summary>
        public DatumCouponModels AdicionarCupomProduto(string apiKey, AddCouponDoocaModels obj)
        {
            return _couponService.AdicionarProduto(apiKey, new CupomDiscountsProductAddModes
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = "100",
                value_type = "percentage",
                entitled_product_ids = new List<string> { obj.ProductId }
            });
        }

        /// <summary>
        /// The private builders differ from the public ones by finding the API key themselves. They
        /// look up the MembroGrupo for obj.StoreId in the configured partner group, use its
        /// ApiKeyParceiro, and return only the code string rather than the whole coupon model.
        /// </summary>
        private string AdicionarCupomValorFixo(AddCouponDoocaModels obj)
        {
            var mGrupo = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroDoocaId);

            // Without a group row there is no partner key, so the request stops with a generic
            // support message.
            if (mGrupo == null)
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");

            var cupomDoocaResult = _couponService.AdicionarCupom(mGrupo.ApiKeyParceiro, new CupomDiscountsAddModes()
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = obj.Value.ToString().Replace(",", "."),
                value_type = "fixed_amount"
            }).Codes;

            // Only the first entry of the returned Codes is used, since one code was requested.
            return cupomDoocaResult.FirstOrDefault().Code;
        }

        private string AdicionarCupomPorcentagem(AddCouponDoocaModels obj)
        {
            var mGrupo = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroDoocaId);

            if (mGrupo == null)
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");

            var cupomDoocaResult = _couponService.AdicionarCupom(mGrupo.ApiKeyParceiro, new CupomDiscountsAddModes()
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = obj.Value.ToString().Replace(",", "."),
                value_type = "percentage"
            }).Codes;

            return cupomDoocaResult.FirstOrDefault().Code;
        }

        private string AdicionarCupomFreteGratis(AddCouponDoocaModels obj)
        {
            var mGrupo = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroDoocaId);

            if (mGrupo == null)
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");

            var cupomDoocaResult = _couponService.AdicionarCupom(mGrupo.ApiKeyParceiro, new CupomDiscountsAddModes()
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = true,
                single_use = true,
                value = "0",
                value_type = "percentage"
            }).Codes;

            return cupomDoocaResult.FirstOrDefault().Code;
        }

        private string AdicionarCupomProduto(AddCouponDoocaModels obj)
        {
            var mGrupo = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroDoocaId);

            if (mGrupo == null)
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");

            var cupomDoocaResult = _couponService.AdicionarProduto(mGrupo.ApiKeyParceiro, new CupomDiscountsProductAddModes()
            {
                codes = new List<string> { GerarCupomHelper.GerarPor(obj.Document) },
                name = obj.Description,
                is_free_freight = false,
                single_use = true,
                value = "100",
                value_type = "percentage",
                entitled_product_ids = new List<string> { obj.ProductId }
            }).Codes;

            // Here a missing code yields null, which Coupon then rejects as blank.
            return cupomDoocaResult.FirstOrDefault()?.Code;
        }
        #endregion

        #region Adicionar Cupom

        /// <summary>
        /// Wraps a code as a one-key dictionary under "code". Coupon uses it both for the
        /// serialized sale detail and for its return value.
        /// </summary>
        private IDictionary<string, string> GetCoupon(string code)
        {
            return new Dictionary<string, string>()
            {
                { "code", code }
            };
        }

        /// <summary>
        /// Redeems award awardId for a document at store storeId. It creates the partner coupon,
        /// records the redemption through the points engine, stores a PremioCupom for member, and
        /// returns {"code": cupom}. Each step throws on failure, so a later step runs only if the
        /// earlier ones succeeded.
        /// </summary>
        public IDictionary<string, string> Coupon(Guid awardId, string document, Guid storeId, MembroCliente member)
        {
            try
            {
                var premio = _premioService.ObterId(new Premio { Id = awardId });

                // A missing award, or one with a blank Nome, is rejected before any partner call.
                if (premio == null || string.IsNullOrWhiteSpace(premio.Nome))
                    throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

                string cupom = "", tipo2 = "";
                int tipo = 0;
                // The category id is mapped to a type string. tipo and tipo2 record the kind in
                // the saved PremioCupom; for example, "discount" gives tipo 1 and "Desconto (%)".
                var awardType = Util.TypeAwardByStr(premio.PremioCategoriaId);

                // The four cases call the private builders that look up the store key. A type
                // string outside them leaves cupom empty.
                switch (awardType)
                {
                    case "fixed":
                        cupom = AdicionarCupomValorFixo(new AddCouponDoocaModels()
                        {
                            StoreId = storeId,
                            Document = document,
                            Description = premio.Nome,
                            Value = premio.ValorCupom
                        });
                        tipo2 = "Valor (R$)";
                        tipo = 2;
                        break;
                    case "discount":
                        cupom = AdicionarCupomPorcentagem(new AddCouponDoocaModels()
                        {
                            StoreId = storeId,
                            Document = document,
                            Description = premio.Nome,
                            Value = premio.ValorCupom
                        });
                        tipo2 = "Desconto (%)";
                        tipo = 1;
                        break;
                    case "free-shipping":
                        cupom = AdicionarCupomFreteGratis(new AddCouponDoocaModels()
                        {
                            StoreId = storeId,
                            Document = document,
                            Description = premio.Nome,
                            Value = premio.ValorCupom
                        });
                        tipo2 = "Frete grátis";
                        tipo = 3;
                        break;
                    // Product awards need CodigoProduto, which becomes the single entitled product
                    // id.
                    case "other":
                        if (string.IsNullOrWhiteSpace(premio.CodigoProduto))
                            throw new Exception("Nenhum prêmio encontrado.");

                        cupom = AdicionarCupomProduto(new AddCouponDoocaModels()
                        {
                            StoreId = storeId,
                            Document = document,
                            Description = premio.Nome,
                            Value = premio.ValorCupom,
                            ProductId = premio.CodigoProduto
                        });
                        tipo2 = "Produto";
                        tipo = 4;
                        break;
                }

                // An empty code means the type matched no case or the partner returned no code,
                // and nothing is redeemed.
                if (string.IsNullOrWhiteSpace(cupom))
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // The partner coupon already exists at this point. DetalheVenda holds the {"code":
                // ...} dictionary serialized with JsonConvert, and ResponsavelCadastro joins the
                // plugin path with the store id and the document.
                var resultMotor = _motorDePontoService.Resgatar(new MotorDePonto
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardId,
                    ResponsavelCadastro = "plugin/redeem-award/" + storeId + "/" + document,
                    CodigoCupom = cupom,
                    DetalheVenda = JsonConvert.SerializeObject(GetCoupon(cupom)),
                    LocalVenda = LocalVenda.Plugin,
                    Parceiro = Parceiros.Dooca
                });

                // A failed redemption throws after the partner coupon was created, and no
                // PremioCupom is saved.
                if (!resultMotor.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // The saved record mirrors the coupon: inactive, generated, limited to one use
                // like single_use, with the award's Descricao as usage text. Guid.Parse throws a
                // FormatException if member.Id is not a GUID, and that error also reaches the
                // catch below.
                _premioCupomService.Adicionar(new PremioCupom
                {
                    Ativo = false,
                    Codigo = cupom,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = tipo2,
                    Tipo = tipo,
                    Valor = premio.ValorCupom,
                    PremioId = awardId,
                    Documento = document,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = premio.Descricao,
                    ResponsavelCadastro = document
                });

                // The caller receives only the coupon code, wrapped in the same one-key
                // dictionary.
                return GetCoupon(cupom);
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception carrying only the original
                // message, so callers see the user-facing text without the original exception type
                // or stack.
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Product

        /// <summary>
        /// The remaining methods forward the caller's token and arguments to the partner clients
        /// unchanged. page defaults to 1, and null active or ids are passed on as they are.
        /// </summary>
        public ProductModels ProductListarTodos(string token, int page = 1, string active = null, string ids = null)
        {
            return _productService.ProductListarTodos(token, page, active, ids);
        }

        public DatumProductModels ProductListarPor(string token, string id)
        {
            return _productService.ProductListarPor(token, id);
        }
        #endregion

        #region Coupon

        /// <summary>
        /// Coupon listing uses the same coupon client as creation, paged from page 1 by default.
        /// </summary>
        public CouponModels CouponListarTodos(string token, int page = 1)
        {
            return _couponService.ListarTodos(token, page);
        }
        #endregion

        #region Order

        public OrderModels OrderListarTodos(string token, int page = 1, string status = null, string paymentStatus = null)
        {
            return _orderService.OrderListarTodos(token, page, status, paymentStatus);
        }

        /// <summary>
        /// dataPesquisa may be null; how that filters is left to
        /// OrderService.OrderListarTodosPorData.
        /// </summary>
        public OrderModels OrderListarPorData(string token, DateTime? dataPesquisa, int page = 1, string status = null, string paymentStatus = null)
        {
            return _orderService.OrderListarTodosPorData(token, dataPesquisa, page, status, paymentStatus);
        }
        #endregion

        #region Customer

        public CustomerModels CustomerListarTodos(string token, int page = 1)
        {
            return _customerService.CustomerListarTodos(token, page);
        }

        public void CustomerAdicionar(string token, CustomerAddModels obj)
        {
            _customerService.CustomerAdicionar(token, obj);
        }
        #endregion

        #region API

        /// <summary>
        /// Token validity is decided by the customer client alone.
        /// </summary>
        public bool ValidApi(string token)
        {
            return _customerService.ValidApi(token);
        }
        #endregion
    }
}
