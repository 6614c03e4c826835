/*
 * Turns a loyalty award into a single-use WooCommerce coupon, either a discount or free shipping,
 * through the store's REST API, and records the redemption locally. Other customer, coupon and
 * order calls go straight to the injected WooCommerce data services. In Coupon, Add posts the
 * request through Post and reads the reply with Error or GetResponse. The points engine and the
 * PremioCupom service are then called in that order. The store address and API keys come in with
 * each call, so the class holds only its injected services.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Services;


namespace LordaVio.Shared.Domain.Services
{
    public class WooCommerceService : IWooCommerceService
    {
        private readonly ClienteService _clienteService;
        private readonly CouponService _couponService;
        private readonly PedidoService _pedidoService;

        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;

        public WooCommerceService(ClienteService clienteService, CouponService couponService, PedidoService pedidoService, IPremioService premioService, IMotorDePontoService motorDePontoService, IPremioCupomService premioCupomService)
        {
            _clienteService = clienteService;
            _couponService = couponService;
            _pedidoService = pedidoService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }

        /// <summary>
        /// The store address and keys are handed to ClienteService on every check; nothing is
        /// cached here.
        /// </summary>
        public bool ValidApi(string pathUrl, string consumerKey, string consumerSecret) =>
            _clienteService.ValidApi(pathUrl, consumerKey, consumerSecret);

        /// <summary>
        /// Blocking JSON POST. A null or empty header map sends no extra headers, and the returned
        /// response is the caller's to read and dispose.
        /// </summary>
        private HttpResponseMessage Post(string pathUrl, string requestUri, object data, IDictionary<string, string> headers)
        {
            // These are static ServicePointManager settings, changed here for the whole process.
            // They turn off Expect: 100-continue and allow TLS 1.1 or 1.2.
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            using var client = new HttpClient
            {
                BaseAddress = new Uri(pathUrl)
            };
            if (headers != null && (headers.Count > 0))
                foreach (var item in headers)
                    client.DefaultRequestHeaders.Add(item.Key, item.Value);
            using var content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
            return client.PostAsync(requestUri, content).Result;
        }

        /// <summary>
        /// Builds the exception text from a WooCommerce error body as status, code and message
        /// joined by spaces. For example, Data.Status 400 with Code "c" and Message "m" gives "400
        /// c m".
        /// </summary>
        private string Error(HttpResponseMessage response)
        {
            var result = JsonConvert.DeserializeObject<ExceptionModels>(response.Content.ReadAsStringAsync().Result);
            return $"{result.Data.Status} {result.Code} {result.Message}";
        }

        /// <summary>
        /// Reads the body and deserializes it as T, returning null for a null body. If reading or
        /// parsing throws, the calling thread sleeps 30 seconds and tries once more. A second
        /// failure propagates to the caller.
        /// </summary>
        private T GetResponse<T>(HttpResponseMessage response) where T : class
        {
            T result;
            try
            {
                var content = response.Content.ReadAsStringAsync().Result;
                if (content == null)
                    return default;
                result = JsonConvert.DeserializeObject<T>(content);
            }
            catch
            {
                System.Threading.Thread.Sleep(30000);
                result = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
            return result;
        }

        /// <summary>
        /// Creates a coupon through the WooCommerce REST coupons endpoint, sending the keys as
        /// query parameters rather than headers.
        /// </summary>
        private CouponDataModels Add(string url, string consumerSecret, string consumerKey, object data)
        {
            // This path starts with "/", so it resolves from the host root. Any path segment in
            // url is dropped, and only its scheme, host and port are kept.
            string requestUri = $"/wp-json/wc/v3/coupons?consumer_key={consumerKey}&consumer_secret={consumerSecret}";
            var response = Post(url.TrimEnd('/'), requestUri, data, null);
            // WooCommerce answers 201 Created for a new coupon. Any other status is turned into an
            // exception carrying the Error text, after the response is disposed.
            if (response.StatusCode != HttpStatusCode.Created)
            {
                var error = Error(response);
                response.Dispose();
                throw new Exception(error);
            }
            // On success the response is passed to GetResponse, which may wait and retry before
            // returning the coupon.
            return GetResponse<CouponDataModels>(response);
        }

        /// <summary>
        /// Returns a one-entry dictionary with the "code" that WooCommerce returned. With isCoupon
        /// true it issues a percent or fixed-cart discount, depending on the award category. With
        /// isCoupon false it issues a fixed-cart coupon with free shipping.
        /// </summary>
        public Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string domain,
            string storeIdApi, string tokenApi, MembroCliente member,
            bool isCoupon = true)
        {
            // A missing award, or one with a blank name, gets the insufficient-balance message.
            // This check is outside the try, so its exception is not rewrapped.
            var award = _premioService.ObterId(new Premio { Id = awardid });
            if (award == null || string.IsNullOrWhiteSpace(award.Nome))
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
            try
            {
                var couponSend = new CouponModels { code = GerarCupomHelper.GerarPor(document) };
                // Traced choices: isCoupon true with a discount category gives "percent", and true
                // with any other category gives "fixed_cart". isCoupon false always gives
                // "fixed_cart", and the shipping flags below switch free shipping on.
                couponSend.type = isCoupon ? (award.PremioCategoriaId.Desconto() ? "percent" : "fixed_cart") : "fixed_cart";
                // The amount is ValorCupom after RemoveDecimal, sent as text like the limits and
                // amounts below.
                couponSend.amount = award.ValorCupom.RemoveDecimal().ToString();
                // individual_use plus the two limits of "1" allow a single use, by one customer,
                // and not combined with other coupons.
                couponSend.individual_use = true;
                couponSend.usage_limit = "1";
                couponSend.usage_limit_per_user = "1";
                // The expiry date is fifteen years after the current Brasília date-time, in
                // yyyy-MM-dd form.
                couponSend.expiry_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd");
                couponSend.description = "Cupom de desconto LordaVio. Prêmio: " + award.Nome;
                // Both free-shipping flags are the inverse of isCoupon, so only the free-shipping
                // variant turns them on.
                couponSend.enable_free_shipping = isCoupon ? false : true;
                couponSend.free_shipping = isCoupon ? false : true;
                couponSend.exclude_sale_items = false;
                couponSend.minimum_amount = "0";
                couponSend.maximum_amount = "0";

                // Any non-201 reply throws inside Add, so no points are touched when the store
                // rejects the coupon.
                var coupon = Add(domain, storeIdApi, tokenApi, couponSend);

                // A missing or blank returned code stops the flow before Resgatar is called.
                if (coupon == null || string.IsNullOrWhiteSpace(coupon.Code))
                {
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                // Resgatar is only reached after the store created the coupon. DetalheVenda holds
                // the serialized request that was sent, not the store's reply, and the partner is
                // Woo.
                var result = _motorDePontoService.Resgatar(new MotorDePonto
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = couponSend.code,
                    DetalheVenda = JsonConvert.SerializeObject(couponSend),
                    LocalVenda = SettingsEnum.LocalVenda.Plugin,
                    Parceiro = SettingsEnum.Parceiros.Woo,
                });
                // A failed redemption throws before the PremioCupom row is written.
                if (!result.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // The local record mirrors the coupon type. A discount category gives "Desconto
                // (%)" with PremioCategoriaEnum.Desconto, any other category gives "Valor (R$)"
                // with Valor, and isCoupon false gives "Frete grátis" with FreteGratis. The record
                // starts inactive with one use allowed, and member.Id must parse as a Guid.
                _premioCupomService.Adicionar(new PremioCupom
                {
                    Ativo = false,
                    Codigo = coupon.Code,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    Documento = document,
                    TipoDescricao = isCoupon ? (award.PremioCategoriaId.Desconto() ? "Desconto (%)" : "Valor (R$)") :
                       "Frete grátis",
                    Tipo = isCoupon ? (award.PremioCategoriaId.Desconto() ? (int)PremioCategoriaEnum.Desconto : (int)PremioCategoriaEnum.Valor) :
                       (int)PremioCategoriaEnum.FreteGratis,
                    Valor = award.ValorCupom,
                    PremioId = awardid,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = award.Descricao,
                    ResponsavelCadastro = document
                });

                return new Dictionary<string, string> { { "code", coupon.Code } };
            }
            catch (Exception ex)
            {
                // Every exception from the try block reaches the caller as a plain Exception that
                // keeps only the original message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// The listing methods default to read_write permissions, 100 items per page and offset 0.
        /// </summary>
        public IList<CouponModels> CouponListarTodos(string url, string consumerSecret, string consumerKey,
            string keyPermissions = "read_write", int perPage = 100, int offset = 0)
            => _couponService.CouponListarTodos(url, consumerSecret, consumerKey, keyPermissions, perPage, offset);

        public IList<CustomerModels> ClienteListarTodos(string url, string consumerSecret, string consumerKey,
            string keyPermissions = "read_write", int perPage = 100, int offset = 0)
            => _clienteService.ClienteListarTodos(url, consumerSecret, consumerKey, keyPermissions, perPage, offset);

        public CouponDataModels CouponAdd(string url, string consumerSecret, string consumerKey, object data)
            => _couponService.CouponAdd(url, consumerSecret, consumerKey, data);

        /// <summary>
        /// Lookup by id always passes read_write, 100 and 0 to CouponPorId.
        /// </summary>
        public CouponDataModels CouponById(string url, string id, string consumerSecret, string consumerKey)
            => _couponService.CouponPorId(url, id, consumerSecret, consumerKey, "read_write", 100, 0); 

        public IList<OrderModels> PedidoListarTodos(string url, string consumerSecret, string consumerKey,
            string keyPermissions = "read_write", int perPage = 100, int offset = 0)
            => _pedidoService.PedidoListarTodos(url, consumerSecret, consumerKey, keyPermissions, perPage, offset);
        /// <summary>
        /// This overload also forwards a status and a date filter to the order listing.
        /// </summary>
        public IList<OrderModels> PedidoListarTodos(string url, string status, DateTime date,
            string consumerSecret, string consumerKey,
            string keyPermissions = "read_write", int perPage = 100, int offset = 0)
            => _pedidoService.PedidoListarTodos(url, status, date, consumerSecret, consumerKey, keyPermissions, perPage, offset);
    }
}
