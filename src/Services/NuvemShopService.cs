/*
 * Connects a loyalty-points program to NuvemShop stores. Most public members pass their arguments
 * straight to the partner API services. ProductNuvem and Coupon redeem an award in a fixed order:
 * load the award, create a single-use coupon on the store, register the redemption with the points
 * engine (Resgatar), then store the coupon locally as a PremioCupom. A failure at any step throws,
 * so the later steps do not run. Product awards create their coupon in the store of the partner
 * group's member, not the store passed by the caller.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Holds no state of its own besides the injected services, so every call depends only on its
    /// arguments and what those services return.
    /// </summary>
    public class NuvemShopService : INuvemShopService
    {
        private readonly AuthService _authService;
        private readonly CouponService _couponService;
        private readonly CustomerService _customerService;
        private readonly OrderService _orderService;
        private readonly ProductService _productService;
        private readonly ScriptsService _scriptsService;

        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;
        private readonly IMembroGrupoRepository _membroGrupoRepository;

        public NuvemShopService(AuthService authService,
                                CouponService couponService,
                                CustomerService customerService,
                                OrderService orderService,
                                ProductService productService,
                                ScriptsService scriptsService,
                                IPremioService premioService,
                                IMotorDePontoService motorDePontoService,
                                IPremioCupomService premioCupomService,
                                IMembroGrupoRepository membroGrupoRepository)
        {
            _authService = authService;
            _couponService = couponService;
            _customerService = customerService;
            _orderService = orderService;
            _productService = productService;
            _scriptsService = scriptsService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
            _membroGrupoRepository = membroGrupoRepository;
        }

        /// <summary>
        /// Checks a store id and token pair by delegating to the auth service.
        /// </summary>
        public bool ValidApi(string storeId, string token)
            => _authService.ValidApi(storeId, token);

        /// <summary>
        /// Creates a coupon that is worth the full price of one product. The coupon is created with
        /// the partner group member's credentials, and the method returns the coupon, the product's
        /// data and the success flag that ProductNuvem needs.
        /// </summary>
        private ResultCupomProdutoNuvemShopViewModels CadastrarCupomProduto(Guid storeId, string documento, string codigoProduto)
        {
            // Keeps only the part before the first hyphen, so a code like "123-7" is looked up as
            // product "123".
            if (!string.IsNullOrWhiteSpace(codigoProduto) && codigoProduto.Contains("-"))
            {
                var variavel = codigoProduto.Split('-')[1];
                codigoProduto = codigoProduto.Split('-')[0];
            }

            // Resolves which store and API key the coupon is created under, using the caller's
            // store id and the configured partner group. Without a match no product can be
            // fetched, so the method throws.
            var grupoMembro = _membroGrupoRepository.ListarMembroPaiId(storeId, Settings.GrupoParceiroNuvemId);
            if (grupoMembro == null)
                throw new Exception("Desculpe, ocorreu um erro. Tente novamente e caso o erro persista entre em contato com o suporte.");

            // A missing product or a product with no variants stops here, so every later line can
            // take the first variant safely.
            var produto = _productService.ProductFind(grupoMembro.LojaId, grupoMembro.ApiKeyParceiro, codigoProduto);
            if (produto == null || !produto.Variants.Any())
                throw new Exception("Nenhum prêmio encontrado.");

            var variantePrimaria = produto.Variants.FirstOrDefault();
            // Prefers a positive promotional price over the regular price. For example, a
            // promotional price of 0 and a price of 59.90 give a coupon worth 59.90.
            var valorCupom = variantePrimaria.PromotionalPrice.ToDecimal() > 0 ? variantePrimaria.PromotionalPrice : variantePrimaria.Price;

            // Builds a single-use fixed-amount coupon with no minimum order. It is valid from
            // today's Brasília date until fifteen years later.
            var cupom = new CouponSendModels()
            {
                code = GerarCupomHelper.GerarPor(documento),
                type = "absolute",
                value = valorCupom,
                min_price = 0,
                max_uses = 1,
                start_date = Util.DataHoraBrasilia.ToString("yyyy-MM-dd"),
                end_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd")
            };

            // The category list is only created when the product has categories; otherwise the
            // field stays null.
            if (produto.Categories.Any())
                cupom.categories = new List<string>();

            foreach (var categoria in produto.Categories)
                cupom.categories.Add(categoria.Id.ToString());

            // The coupon is sent to the group member's store, using that member's API key.
            var responseCupomCreate = _couponService.CouponCreate(grupoMembro.LojaId, grupoMembro.ApiKeyParceiro, cupom);
            // ComVariaveis is true on every path that reaches here, because a product with no
            // variants has already thrown.
            var response = new ResultCupomProdutoNuvemShopViewModels
            {
                Cupom = responseCupomCreate.Code,
                ValorCupom = valorCupom.ToDecimal(),
                Sucesso = responseCupomCreate.Success,
                NomeProduto = produto.Name.Pt,
                UrlProduto = produto.CanonicalUrl,
                ComVariaveis = produto.Variants.Any()
            };

            return response;
        }

        public CouponModels BuscarCupom(string storeId, string token, string cupomId)
            => _couponService.CouponUsed(storeId, token, cupomId);

        /// <summary>
        /// Posts a coupon straight to the store's coupons endpoint. The response is read as a
        /// CouponModels, and Success is set to false unless the status is 201 Created.
        /// </summary>
        private CouponModels Create(string storeId, string token, object data)
        {
            // Trims a trailing slash from the configured base URL so the path has a single
            // separator; a base ending in "/v1/" and store "42" give ".../v1/42/coupons".
            var client = new RestClient($"{Settings.NuvemShop.UrlApi.TrimEnd('/')}/{storeId}/coupons");

            var request = new RestRequest(Method.POST);
            request.AddHeader("User-Agent", "LordaVio (suporte@lordavio.example)");
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Authentication", $"bearer {token}");

            string objToSend = JsonConvert.SerializeObject(data);
            request.AddParameter("application/json", objToSend, ParameterType.RequestBody);

            var response = client.Execute(request);

            // The body is deserialized whatever the status, so error responses still come back as
            // an object whose Success flag is then cleared.
            var dataResult = JsonConvert.DeserializeObject<CouponModels>(response.Content);

            if (response.StatusCode != HttpStatusCode.Created)
                dataResult.Success = false;

            return dataResult;
        }

        /// <summary>
        /// Redeems an award whose prize is a product. It creates a product-priced coupon, registers
        /// the redemption, records the coupon, and returns the coupon code, product URL, variant
        /// flag, product name and an HTML message.
        /// </summary>
        public Dictionary<string, string> ProductNuvem(Guid awardid, string document, Guid storeId, string storeIdApi, string tokenApi, MembroCliente member, bool isCoupon = true)
        {
            // An award that is missing or has no name ends the redemption before any coupon is
            // created.
            var award = _premioService.ObterId(new Premio() { Id = awardid });
            if (award == null || string.IsNullOrWhiteSpace(award.Nome))
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

            try
            {
                // The award's product code selects which product the coupon is priced from.
                var cadastrarCupomProduto = CadastrarCupomProduto(storeId, document, award.CodigoProduto);

                // A coupon that the store did not confirm stops the flow before any points are
                // redeemed.
                if (!cadastrarCupomProduto.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");

                if (cadastrarCupomProduto != null && string.IsNullOrWhiteSpace(cadastrarCupomProduto.Cupom))
                {
                    var msg = string.Format("Error ao adicionar premio cupom nuvem shop, [salvar na nuvem shop]. cupom: {0} - CPF: {1} - Loja: {2}", string.Empty, document, storeId);
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                // The redemption is logged with the coupon code and, in DetalheVenda, the full
                // coupon result serialized as JSON; a plugin path that includes the store and
                // document marks who registered it.
                var result = _motorDePontoService.Resgatar(new MotorDePonto()
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = cadastrarCupomProduto.Cupom,
                    DetalheVenda = JsonConvert.SerializeObject(cadastrarCupomProduto),
                    LocalVenda = Packages.Common.Enums.SettingsEnum.LocalVenda.Plataforma,
                    Parceiro = Packages.Common.Enums.SettingsEnum.Parceiros.nuvemshop
                });

                if (!result.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // Records the coupon locally as type 4 (product) with a single use. It is stored
                // as inactive and valued at the price computed for the coupon.
                _premioCupomService.Adicionar(new PremioCupom()
                {
                    Ativo = false,
                    Codigo = cadastrarCupomProduto.Cupom,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = "Produto",
                    Documento = document,
                    Tipo = 4, //produto
                    Valor = cadastrarCupomProduto.ValorCupom,
                    PremioId = awardid,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = award.Descricao,
                    ResponsavelCadastro = document
                });

                // The HTML message links to the product page with the coupon code in the query
                // string, so the shopper lands on the product with the code already attached.
                string mensagem = $"Paranéns, {Util.GetFirstName(member.Firstname)}, seu resgate foi um sucesso!";
                mensagem += $"<br /><br />";
                mensagem += $"Copie o código do cupom abaixo e depois <a target='_blank' href='{cadastrarCupomProduto.UrlProduto}?coupon={cadastrarCupomProduto.Cupom}&utm_campaign=elrenix-resgate-premio'>clique aqui</a>. Você será direcionado para a página do protudo, onde deve clicar em comprar p/ adicionar no carrinho.";
                mensagem += $"<br /><br />";
                mensagem += $"<strong>IMPORTANTE: </strong>Copie o código do cupom e na página de carrinho / checkout adicionar-o no <strong>cupom de desconto</strong>!";
                mensagem += $"<br /><br />";

                // isVariants is sent as lowercase "true" or "false" so the consumer receives a
                // JSON-style boolean string.
                return new Dictionary<string, string>
                {
                    { "code", cadastrarCupomProduto.Cupom },
                    { "url", cadastrarCupomProduto.UrlProduto },
                    { "isVariants", cadastrarCupomProduto.ComVariaveis.ToString().ToLowerCase() },
                    { "name", cadastrarCupomProduto.NomeProduto },
                    { "message", mensagem }
                };
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the message of the step that
                // failed.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Redeems an award whose prize is a discount or free-shipping coupon. It creates the
        /// coupon on the caller's own store with storeIdApi and tokenApi, registers the redemption,
        /// records the coupon, and returns only the code.
        /// </summary>
        public Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string storeIdApi, string tokenApi, MembroCliente member, bool isCoupon = true)
        {
            var award = _premioService.ObterId(new Premio() { Id = awardid });
            if (award == null || string.IsNullOrWhiteSpace(award.Nome))
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

            try
            {
                // Chooses the coupon type from isCoupon and the award category. A coupon in a
                // discount category becomes "percentage" and any other coupon "absolute", both
                // using the award's value; isCoupon false gives "shipping" with value "0".
                var cupom = new CouponSendModels()
                {
                    code = GerarCupomHelper.GerarPor(document),
                    type = isCoupon ? award.PremioCategoriaId.Desconto() ? "percentage" : "absolute" : "shipping",
                    value = isCoupon ? award.ValorCupom.ToString() : "0",
                    min_price = 0,
                    max_uses = 1,
                    start_date = Util.DataHoraBrasilia.ToString("yyyy-MM-dd"),
                    end_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd")
                };

                // Unlike product awards, the coupon here goes to the store identified by the
                // caller's API id and token.
                var response = Create(storeIdApi, tokenApi, cupom);

                if (!response.Success)
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");

                if (response != null && string.IsNullOrWhiteSpace(response.Code))
                {
                    var msg = string.Format("Error ao adicionar premio cupom nuvem shop, [salvar na nuvem shop]. cupom: {0} - CPF: {1} - Loja: {2}", string.Empty, document, storeId);
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                // CodigoCupom is the code generated locally, and DetalheVenda is the serialized
                // request that was sent, not the store's response.
                var result = _motorDePontoService.Resgatar(new MotorDePonto()
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = cupom.code,
                    DetalheVenda = JsonConvert.SerializeObject(cupom),
                    LocalVenda = Packages.Common.Enums.SettingsEnum.LocalVenda.Plataforma,
                    Parceiro = Packages.Common.Enums.SettingsEnum.Parceiros.nuvemshop
                });

                if (!result.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // Maps the coupon kind to the stored type: 1 is a percentage discount, 2 a fixed
                // amount and 3 free shipping. The award's ValorCupom is stored in every case.
                _premioCupomService.Adicionar(new PremioCupom()
                {
                    Ativo = false,
                    Codigo = response.Code,
                    CupomGerado = true,
                    Documento = document,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = isCoupon ? award.PremioCategoriaId.Desconto() ? "Desconto (%)" : "Valor (R$)" : "Frete grátis",
                    Tipo = isCoupon ? award.PremioCategoriaId.Desconto() ? 1 : 2 : 3,
                    Valor = award.ValorCupom,
                    PremioId = awardid,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = award.Descricao,
                    ResponsavelCadastro = document
                });

                return new Dictionary<string, string>
                {
                    { "code", response.Code }
                };
            }
            catch (Exception ex)
            {
                // As in ProductNuvem, the exception's type is replaced and only its message
                // reaches the caller.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// These members forward their arguments unchanged to the partner script, product, order,
        /// customer, coupon and auth services.
        /// </summary>
        public List<ScriptsModels> ScriptAll(string storeId, string token, object data)
            => _scriptsService.ScriptAll(storeId, token, data);

        public ScriptsModels ScriptCreate(string storeId, string token, object data)
            => _scriptsService.ScriptCreate(storeId, token, data);

        public ScriptsModels ScriptUpdate(string storeId, string token, string id, object data)
            => _scriptsService.ScriptUpdate(storeId, token, id, data);

        public ScriptsModels ScriptDelete(string storeId, string token, string id)
            => _scriptsService.ScriptDelete(storeId, token, id);

        public IList<ProductModels> ProductAll(string storeId, string token, int page = 1, int perPage = 200)
            => _productService.ProductAll(storeId, token, page, perPage);

        public ProductModels ProductFind(string storeId, string token, string id)
            => _productService.ProductFind(storeId, token, id);

        /// <summary>
        /// The OrderAll overloads differ only in the filters they pass: a single date, a date
        /// range, or a payment status.
        /// </summary>
        public IList<OrderModels> OrderAll(string storeId, string token, DateTime date, string paymentStatus, int page = 1, int perPage = 30)
            => _orderService.OrderAll(storeId, token, date, paymentStatus, page, perPage);

        public IList<OrderModels> OrderAll(string storeId, string token, int page = 1, int perPage = 30)
            => _orderService.OrderAll(storeId, token, page, perPage);

        public IList<OrderModels> OrderAll(string storeId, string token, DateTime date, int page = 1, int perPage = 30)
            => _orderService.OrderAll(storeId, token, date, page, perPage);

        public IList<OrderModels> OrderAll(string storeId, string token, DateTime startDate, DateTime endDate, string paymentStatus, int page = 1, int perPage = 30)
            => _orderService.OrderAll(storeId, token, startDate, endDate, paymentStatus, page, perPage);

        public IList<CustomerModels> CustomerAll(string storeId, string token, DateTime date, int page = 1, int perPage = 200)
            => _customerService.CustomerAll(storeId, token, date, page, perPage);

        public IList<CustomerModels> CustomerAllBy(string storeId, string token, DateTime? date, int page = 1, int perPage = 200)
            => _customerService.CustomerAllBy(storeId, token, date, page, perPage);

        public CustomerUpdateModels CustomerFind(string storeId, string token, string id)
            => _customerService.CustomerFind(storeId, token, id);

        public CustomerUpdateModels CustomerCreate(string storeId, string token, CustomerSendModels model)
            => _customerService.CustomerCreate(storeId, token, model);

        public CustomerUpdateModels CustomerUpdate(string storeId, string token, string id, string identification, IDictionary<string, string> extra = null)
            => _customerService.CustomerUpdate(storeId, token, id, identification, extra);

        public IList<CouponModels> CouponAll(string storeId, string token, int page = 1, int perPage = 200)
            => _couponService.CouponAll(storeId, token, page, perPage);

        public CouponModels CouponCreate(string storeId, string token, object data)
            => _couponService.CouponCreate(storeId, token, data);

        public AuthorizeModels AuthAuthorize(string code, string clientId, string clientSecret)
            => _authService.AuthAuthorize(code, clientId, clientSecret);

        public StoreModels AuthStore(string storeId, string token)
            => _authService.AuthStore(storeId, token);
    }
}
