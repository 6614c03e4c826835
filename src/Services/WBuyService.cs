/*
 * Turns a loyalty award into a single-use WBuy coupon and records the redemption locally. It also
 * passes WBuy customer, coupon, order, product and script calls through to the injected data-layer
 * services. Coupon drives the main path: it loads the award, builds a coupon request, and posts it
 * to the WBuy API through Create and Post. It then calls the points engine and stores a
 * PremioCupom row. Credentials arrive on every call, and the class holds only its injected
 * services and a fixed API base address.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace LordaVio.Shared.Domain.Services
{
    public class WBuyService : IWBuyService
    {
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService;
        private readonly PedidoService _pedidoService;
        private readonly ProdutoService _produtoService;
        private readonly ScriptService _scriptService;
        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;

        /// <summary>
        /// Create resolves the relative "coupon/" against this address. The trailing slash is what
        /// makes that path get appended after "v1/" instead of replacing the last segment.
        /// </summary>
        private string BaseUrl()
            => "https://api.wbuy.com.br/v1/";

        public WBuyService(ClienteService clienteService, CupomService cupomService, PedidoService pedidoService, ProdutoService produtoService, ScriptService scriptService, IPremioService premioService, IMotorDePontoService motorDePontoService, IPremioCupomService premioCupomService)
        {
            _clienteService = clienteService;
            _cupomService = cupomService;
            _pedidoService = pedidoService;
            _produtoService = produtoService;
            _scriptService = scriptService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }

        public bool ValidApi(string username, string password)
            => _clienteService.ValidApi(username, password);

        /// <summary>
        /// Sends data as a UTF-8 JSON body to requestUri, resolved against pathUrl, adds each given
        /// header, and blocks until the reply arrives. The caller owns the returned response and
        /// disposes it. PostAsync buffers the body by default, so it can still be read after the
        /// client here is disposed.
        /// </summary>
        private HttpResponseMessage Post(string pathUrl, string requestUri, object data, IDictionary<string, string> headers)
        {
            // ServicePointManager settings are static and process-wide, so this changes them for
            // all code in the process. It turns off the Expect: 100-continue handshake and allows
            // TLS 1.1 and 1.2.
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            using var client = new HttpClient
            {
                BaseAddress = new Uri(pathUrl)
            };
            if (headers != null && headers.Count() > 0)
                foreach (var item in headers)
                    client.DefaultRequestHeaders.Add(item.Key, item.Value);
            using var content = new StringContent(JsonConvert.SerializeObject(data), System.Text.Encoding.UTF8, "application/json");
            return client.PostAsync(requestUri, content).Result;
        }

        /// <summary>
        /// Deserializes the reply body whatever the HTTP status, so the caller has to check
        /// ResponseCode inside the result. The response is disposed once its body has been read.
        /// </summary>
        private CupomResultModels Create(string username, string password, CupomSendModels data)
        {
            // The Bearer value is ToBase64 applied to the joined pair. For example, user "loja"
            // with password "abc" sends ToBase64 of "loja:abc".
            var base64 = $"{username}:{password}".ToBase64();
            var headers = new Dictionary<string, string> { { "Authorization", $"Bearer {base64}" } };
            var response = Post(BaseUrl(), $"coupon/", data, headers);
            var result = JsonConvert.DeserializeObject<CupomResultModels>(response.Content.ReadAsStringAsync().Result);
            response.Dispose();
            return result;
        }

        /// <summary>
        /// Returns a one-entry dictionary whose "code" key holds the coupon code WBuy confirmed.
        /// The steps run in a fixed order: remote coupon creation, then points redemption, then the
        /// local record. Resgatar and the PremioCupom row both store the code that WBuy returned.
        /// </summary>
        public Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string username, string password, MembroCliente member)
        {
            // A missing award, or one with a blank name, is reported with the insufficient-balance
            // message. This check sits outside the try, so its exception is not rewrapped.
            var award = _premioService.ObterId(new Premio { Id = awardid });
            if (award == null || string.IsNullOrWhiteSpace(award.Nome))
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
            try
            {
                // Award categories that TypeAwardWBuy maps to 4 are refused before any remote call
                // is made.
                var type4 = award.PremioCategoriaId.TypeAwardWBuy() == 4;
                if (type4) {
                    throw new Exception("Tipo de cupom inválido");
                }

                // The coupon code is produced from the member's document by GerarCupomHelper. tipo
                // then carries the same WBuy type number, sent as text.
                var coupon = new CupomSendModels { cupom = GerarCupomHelper.GerarPor(document) };
                coupon.tipo = award.PremioCategoriaId.TypeAwardWBuy().ToString();
                coupon.valor = award.ValorCupom.ToString();
                // The expiry date is fifteen years after the current Brasília date-time, formatted
                // as yyyy-MM-dd.
                coupon.vencimento = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd");
                var couponSend = coupon;
                var future = Create(username, password, couponSend);
                // A non-200 ResponseCode in the body, or a reply with no coupon code, stops the
                // flow before Resgatar is called.
                if (future.ResponseCode != 200)
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");

                if (future.Data == null || string.IsNullOrWhiteSpace(future.Data.Cupom))
                {
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }
                // The whole WBuy reply is serialized into DetalheVenda, and the redemption is
                // tagged as a plugin sale for the Wbuy partner.
                var result = _motorDePontoService.Resgatar(new MotorDePonto
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = future.Data.Cupom,
                    DetalheVenda = JsonConvert.SerializeObject(future),
                    LocalVenda = SettingsEnum.LocalVenda.Plugin,
                    Parceiro = SettingsEnum.Parceiros.Wbuy,
                });
                // A failed redemption throws before any PremioCupom row is written.
                if (!result.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");
                // The stored coupon starts inactive and is limited to one use. Its member id comes
                // from member.Id, which must parse as a Guid or Guid.Parse throws here.
                _premioCupomService.Adicionar(new PremioCupom
                {
                    Ativo = false,
                    Codigo = future.Data.Cupom,
                    Documento = document,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = award.PremioCategoriaId.TypeAwardByStr(),
                    Tipo = award.PremioCategoriaId.TypeAwardWBuy(),
                    Valor = award.ValorCupom,
                    PremioId = awardid,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = award.Descricao,
                    ResponsavelCadastro = document
                });

                // The caller receives only the code, under the "code" key.
                return new Dictionary<string, string> { { "code", future.Data.Cupom } };
            }
            catch (Exception ex)
            {
                // Every exception from the try block, including the ones raised above, reaches the
                // caller as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// The pass-through listing methods forward their arguments unchanged, with of and to
        /// defaulting to 0 and 100 when omitted.
        /// </summary>
        public ClienteModels ClienteListarTodos(string username, string password, int of = 0, int to = 100)
            => _clienteService.ClienteListarTodos(username, password, of, to);

        public CupomModels CupomListarTodos(string username, string password, int of = 0, int to = 100)
            => _cupomService.CupomListarTodos(username, password, of, to);
        public CupomResultModels CupomCreate(string username, string password, CupomSendModels data)
            => _cupomService.CupomCreate(username, password, data);

        public PedidoModels PedidoListarTodos(string username, string password, int of = 0, int to = 100)
            => _pedidoService.PedidoListarTodos(username, password, of, to);
        /// <summary>
        /// The PedidoListarTodos overloads differ only in which filters they forward: none, status
        /// only, or status with a start and end date.
        /// </summary>
        public PedidoModels PedidoListarTodos(string username, string password, string status, DateTime startDate, DateTime endDate, int of = 0, int to = 100)
            => _pedidoService.PedidoListarTodos(username, password, status, startDate, endDate, of, to);
        public PedidoModels PedidoListarTodos(string username, string password, string status, int of = 0, int to = 100)
            => _pedidoService.PedidoListarTodos(username, password, status, of, to);

        public ProdutoModels ProdutoObter(string username, string password, string code)
            => _produtoService.ProdutoObter(username, password, code);
        public PrecoProdutoModels ProdutoObterPreco(string username, string password, string code)
            => _produtoService.ProdutoObterPreco(username, password, code);
        public ProdutoModels ProdutoListarTodos(string username, string password, int of = 0, int to = 100)
            => _produtoService.ProdutoListarTodos(username, password, of, to);

        public ScriptModels ScriptListarTodos(string username, string password, int of = 0, int to = 100)
            => _scriptService.ScriptListarTodos(username, password, of, to);
        public ScriptModels ScriptCreate(string username, string password, ScriptSendModels data)
            => _scriptService.ScriptCreate(username, password, data);
        public ScriptModels ScriptUpdate(string username, string password, string id, ScriptSendModels data)
            => _scriptService.ScriptUpdate(username, password, id, data);
    }
}
