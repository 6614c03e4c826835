using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace LordaVio.Shared.Domain.Services
{
    /// <summary>
    /// Facade over the partner services for the store API. Almost every member forwards its
    /// arguments unchanged. Coupon is the one member that combines several services, and it calls
    /// them in a fixed order.
    /// </summary>
    public class LojaIntegradaService : Interfaces.Services.ILojaIntegradaService
    {
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService;
        private readonly FreteGratisService _freteGratisService;
        private readonly HtmlService _htmlService;
        private readonly PedidoService _pedidoService;
        private readonly ProdutoService _produtoService;
        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;

        public LojaIntegradaService(ClienteService clienteService, CupomService cupomService, FreteGratisService freteGratisService, HtmlService htmlService, PedidoService pedidoService, ProdutoService produtoService,
            IPremioService premioService, IMotorDePontoService motorDePontoService, IPremioCupomService premioCupomService)
        {
            _clienteService = clienteService;
            _cupomService = cupomService;
            _freteGratisService = freteGratisService;
            _htmlService = htmlService;
            _pedidoService = pedidoService;
            _produtoService = produtoService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }



        /// <summary>
        /// Key validation is delegated to _cupomService, and limit and offset are passed through to
        /// that check.
        /// </summary>
        public bool ValidApi(string apiKey, int limit = 20, int offset = 0) => _cupomService.ValidApi(apiKey, limit, offset);

        #region Internal Methods

        /// <summary>
        /// Creates a new HttpClient for each call and disposes it on return. When headers is null
        /// or empty, only the client defaults are sent. The body is the JSON serialization of data,
        /// sent as UTF-8 application/json.
        /// </summary>
        private HttpResponseMessage Post(string pathUrl, string requestUri, object data, IDictionary<string, string> headers)
        {
            using (HttpClient client = new HttpClient())
            {
                // pathUrl must be an absolute URI, otherwise new Uri throws. requestUri is
                // resolved relative to it.
                client.BaseAddress = new Uri(pathUrl);

                if (headers != null && headers.Count() > 0)
                {
                    foreach (KeyValuePair<string, string> head in headers)
                    {
                        client.DefaultRequestHeaders.Add(head.Key, head.Value);
                    }
                }

                using (StringContent content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"))
                {
                    // Blocks on Result until the store answers. The response is returned
                    // undisposed, and the caller reads its content afterwards.
                    HttpResponseMessage response = client.PostAsync(requestUri, content).Result;

                    return response;
                }
            }
        }

        /// <summary>
        /// Reads the body as a string and deserializes it into T. If reading or deserializing
        /// throws, it waits 30 seconds on the calling thread and tries once more. An exception from
        /// that second attempt reaches the caller.
        /// </summary>
        private T GetResponse<T>(HttpResponseMessage response) where T : class
        {
            try
            {
                var responseString = response.Content.ReadAsStringAsync().Result;

                // A null body string yields null without calling the deserializer.
                return responseString == null ? null : JsonConvert.DeserializeObject<T>(responseString);
            }
            catch
            {
                Thread.Sleep(30000);
                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
        }

        /// <summary>
        /// Posts the coupon straight to the store's cupom endpoint. The API key and the configured
        /// application key travel in the query string.
        /// </summary>
        private ObjectCupomModels Adicionar(string apiKey, CupomAddModels model)
        {
            try
            {
                var url = $"cupom?chave_api={apiKey}&chave_aplicacao={Settings.LojaIntegrada.ChaveAplicacao}";

                HttpResponseMessage response = Post(Settings.LojaIntegrada.Url, url, model, null);

                // Only 201 Created counts as success. Any other status throws a generic message,
                // and the response body is not read.
                if (response.StatusCode != HttpStatusCode.Created)
                {
                    throw new Exception($"Desculpe ocorreu algum erro, caso o erro persista entre em contato com o suporte.");
                }

                return GetResponse<ObjectCupomModels>(response);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Cupom

        /// <summary>
        /// Processo de premio cupom/frete
        /// </summary>
        /// <param name="awardid">Id do prêmio</param>
        /// <param name="document">Government ID/CPF</param>
        /// <param name="storeId">Id da loja</param>
        /// <param name="tokenApi"></param>
        /// <param name="member"></param>
        /// <param name="isCoupon"></param>
        /// <returns></returns>
        public Dictionary<String, String> Coupon(Guid awardid, String document, Guid storeId, string tokenApi, MembroCliente member, Boolean isCoupon = true)
        {
            // Looks up the prize by id. A missing prize, or one with a blank name, stops the flow
            // before anything is sent to the store.
            var premio = _premioService.ObterId(new Premio { Id = awardid });

            if (premio == null || String.IsNullOrWhiteSpace(premio.Nome))
            {
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
            }

            try
            {
                // GerarCupomHelper derives the coupon code from document. With isCoupon true, tipo
                // is "porcentagem" when Util.Desconto accepts the prize category and "fixo"
                // otherwise, and valor is ValorCupom passed through Util.RemoveDecimal. With
                // isCoupon false, tipo is "frete_gratis", valor is "0" and aplicar_no_total is
                // true.
                var cupom = new CupomAddModels
                {
                    codigo = GerarCupomHelper.GerarPor(document),
                    tipo = isCoupon ? Util.Desconto(premio.PremioCategoriaId) ? "porcentagem" : "fixo" : "frete_gratis",
                    valor = isCoupon ? Util.RemoveDecimal(premio.ValorCupom).ToString() : "0",
                    aplicar_no_total = isCoupon ? false : true,
                    descricao =  $"Cupom de desconto LordaVio. Prêmio: {premio.Nome}"
                };

                // Uses the private Adicionar, which posts directly, rather than CupomAdicionar on
                // _cupomService.
                var result = Adicionar(tokenApi, cupom);

                // A response without a code is treated as a failure, because the redemption and
                // the saved record below both carry that code.
                if (result == null || String.IsNullOrWhiteSpace(result.Codigo))
                {
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                // Points are redeemed only after the store has returned a coupon code, so
                // CodigoCupom always holds a code the store accepted. DetalheVenda keeps the whole
                // store response as JSON. ResponsavelCadastro records the store id and document in
                // a path-like string.
                var resgate = _motorDePontoService.Resgatar(new MotorDePonto
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = result.Codigo,
                    DetalheVenda = JsonConvert.SerializeObject(result),
                    LocalVenda = SettingsEnum.LocalVenda.PremioCupom,
                    Parceiro = SettingsEnum.Parceiros.LojaIntegrada
                });

                // A failed redemption throws before the local record is written. From here on,
                // member must be non-null and its Id must parse as a Guid. Tipo follows the same
                // split as tipo in the store coupon: 1 for "Desconto (%)", 2 for "Valor (R$)", 3
                // for "Frete grátis". For example, a coupon prize whose category Util.Desconto
                // accepts is sent as "porcentagem" and saved as Tipo 1. The record is saved
                // inactive, marked as generated, with a maximum of one use.
                if (!resgate.Sucesso)
                {
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");
                }

                // Adiciona no resgat do premio cupom
                _premioCupomService.Adicionar(new PremioCupom
                {
                    Ativo = false,
                    Codigo = result.Codigo,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    Documento = document,
                    TipoDescricao = isCoupon ? Util.Desconto(premio.PremioCategoriaId) ? "Desconto (%)" : "Valor (R$)" : "Frete grátis",
                    Tipo = isCoupon ? Util.Desconto(premio.PremioCategoriaId) ? 1 : 2 : 3,
                    Valor = premio.ValorCupom,
                    PremioId = awardid,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = premio.Descricao,
                    ResponsavelCadastro = document
                });

                // Callers receive only the coupon code, under the key "code".
                return new Dictionary<string, string> { { "code", result.Codigo } };
            }
            catch (Exception)
            {
                // Rethrows unchanged with the original stack trace, so each failure above reaches
                // the caller as its own exception and message.
                throw;
            }
        }

        #endregion


        #region Produto

        /// <summary>
        /// Cadastro de produtos da loja
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public ProdutoModels ProdutoListarTodos(string apiKey, int limit = 1000, int offset = 0) => _produtoService.ProdutoListarTodos(apiKey, limit, offset);

        /// <summary>
        /// Cadastro de produtos da loja
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="sku">Sku do produto</param>
        /// <returns></returns>
        public ProdutoModels ProdutoListarTodosPor(string apiKey, string sku) => _produtoService.ProdutoListarTodosPor(apiKey, sku);

        /// <summary>
        /// Cadastro de produtos da loja
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="produtoId">Id/Código</param>
        /// <returns></returns>
        public ObjectProdutoModels ProdutoListarTodos(string apiKey,  string produtoId) => _produtoService.ProdutoListarTodos(apiKey, produtoId);

        /// <summary>
        /// Retorna o produto correspondente ao sku informado
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="sku"></param>
        /// <returns></returns>
        public ProdutoDetalheModels ProdutoPorSku(string apiKey, string sku) => _produtoService.ProdutoPorSku(apiKey, sku);

        /// <summary>
        /// Cadastro de produtos imagens
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, int limit = 1000, int offset = 0) => _produtoService.ProdutoListarImagemProduto(apiKey, limit, offset);

        /// <summary>
        /// Cadastro de produtos imagens
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="code">Código do produto</param>
        /// <returns></returns>
        public ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, long code) => _produtoService.ProdutoListarImagemProduto(apiKey, code);

        /// <summary>
        /// Cadastro de produtos em preço 
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public ProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, int limit = 1000, int offset = 0) => _produtoService.ProdutoListarPrecoProduto(apiKey, limit, offset);
        
        /// <summary>
        /// Grade (Preços/Estoques/Sku/Codigos)
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public ObjectProdutoEstoqueModels ProdutoListarPrecoProdutoEstoque(string apiKey, string id) => _produtoService.ProdutoListarPrecoProdutoEstoque(apiKey, id);

        /// <summary>
        /// Grade (Cores/Marcas/Tamanhos)
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="urlMarcaVariacao"></param>
        /// <returns></returns>
        public ObjectGradeVariacaoModels ProdutoListarVariacao(string apiKey, string urlMarcaVariacao) => _produtoService.ProdutoListarVariacao(apiKey, urlMarcaVariacao);

        /// <summary>
        /// Cadastro de produtos em preço
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public ObjectProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, string id) => _produtoService.ProdutoListarPrecoProduto(apiKey, id);

        /// <summary>
        /// Cadastro de produtos em estoque
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public ProdutoEstoqueModels ProdutoListarEstoqueProduto(string apiKey, int limit = 1000, int offset = 0) => _produtoService.ProdutoListarEstoqueProduto(apiKey, limit, offset);
        #endregion

        #region Pedido
        /// <summary>
        /// Pedido
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public long PedidoAdicionar(string apiKey, PedidoAddModels model) => _pedidoService.PedidoAdicionar(apiKey, model);

        /// <summary>
        /// Pedido
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="pedidoId"></param>
        /// <param name="rastreio"></param>
        /// <returns></returns>
        public PedidoRastreioModels PedidoAdicionarRastreio(string apiKey, long pedidoId, string rastreio) => _pedidoService.PedidoAdicionarRastreio(apiKey, pedidoId, rastreio);

        /// <summary>
        /// Pedido
        /// <para>Lista de pedidos da loja</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodos(string apiKey, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodos(apiKey, limit, offset);

        /// <summary>
        /// Pedido
        /// <para>Lista todos os pedidos da loja</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodos(string apiKey, string clienteId, int situacaoId, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodos(apiKey, clienteId, situacaoId, limit, offset);

        /// <summary>
        /// Pedido
        /// <para>Lista pedido por data</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="data"> Data de inicio</param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodos(string apiKey, DateTime data, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodos(apiKey, data, limit, offset);

        /// <summary>
        /// Pedido
        /// <para>Lista pedido por período</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="data">Data modificacao</param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodosPorPeriodo(string apiKey, DateTime data, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodosPorPeriodo(apiKey, data, limit, offset);

        /// <summary>
        /// Pedido
        /// <para>Lista pedido por situação</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="situacao"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodos(string apiKey, int situacao, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodos(apiKey, situacao, limit, offset);

        /// <summary>
        /// Pedido
        /// <para>Lista pedido por situação e data</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="situacao"></param>
        /// <param name="data"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public PedidoModels PedidoListarTodos(string apiKey, int situacao, DateTime data, int limit = 20, int offset = 0) => _pedidoService.PedidoListarTodos(apiKey, situacao, data, limit, offset);

        /// <summary>
        /// Pedido
        /// Exibe o pedido fornecendo um código/ID
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="pedido"></param>
        /// <returns></returns>
        public PedidoDetalheModels PedidoListarPedido(string apiKey, long pedido) => _pedidoService.PedidoListarPedido(apiKey, pedido);

        /// <summary>
        /// Pedido
        /// <para>Lista formas de pagamentos utilizadas pela Loja</para>
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="limit">
        /// Retorna a quantidade de itens a ser retornada
        /// Min = 1
        /// Max = 1000
        /// </param>
        /// <param name="offset">
        /// Define qual item será o inicial
        /// Min = 0
        /// Max = 10000
        /// </param>
        /// <returns></returns>
        public FormaDePagamentoModels PedidoListarFormaDePagamento(string apiKey, int limit = 20, int offset = 0) => _pedidoService.PedidoListarFormaDePagamento(apiKey, limit, offset);
        #endregion

        #region Cliente
        public long ListarTotalClientes(string apiKey) => _clienteService.ListarTotalClientes(apiKey);
        #endregion

        #region Html
        public HtmlModels HtmlListarTodos(string apiKey, int limit = 20, int offset = 0) => _htmlService.HtmlListarTodos(apiKey, limit, offset);

        public bool HtmlExiste(string apiKey, string id) => _htmlService.HtmlExiste(apiKey, id);

        public HtmlResultModels HtmlAdicionar(string apiKey, HtmlAddModels model) => _htmlService.HtmlAdicionar(apiKey, model);

        public HtmlResultModels HtmlAtualizar(string apiKey, HtmlUpdateModels model, string id) => _htmlService.HtmlAtualizar(apiKey, model, id);
        #endregion

        #region FreteGratis
        public FreteGratisModels FreteGratisListarTodos(string apiKey, int limit = 20, int offset = 0) => _freteGratisService.FreteGratisListarTodos(apiKey, limit, offset);

        public EnvioModels FreteGratisListarFormaDeEnvio(string apiKey, int limit = 20, int offset = 0) => _freteGratisService.FreteGratisListarFormaDeEnvio(apiKey, limit, offset);
        #endregion

        #region Cupom

        public CupomModels CupomListarTodos(string apiKey, int limit = 20, int offset = 0) => _cupomService.CupomListarTodos(apiKey, limit, offset);

        public CupomModels CupomListarTodosPor(string apiKey, string code) => _cupomService.CupomListarTodosPor(apiKey, code);

        public bool CupomExiste(string apiKey, string id) => _cupomService.CupomExiste(apiKey, id);

        public ObjectCupomModels CupomAdicionar(string apiKey, CupomAddModels model) => _cupomService.CupomAdicionar(apiKey, model);

        public ObjectCupomModels CupomBuscar(string apiKey, string id) => _cupomService.CupomBuscar(apiKey, id);

        /// <summary>
        /// A coupon counts as used once the store reports QuantidadeUsada above zero. A value of 0
        /// means unused.
        /// </summary>
        public bool VerificarCupomUtilizado(string apiKey, string id) => _cupomService.CupomBuscar(apiKey, id).QuantidadeUsada > 0;

        public CupomModels CupomAtualizar(string apiKey, CupomAddModels model, string id) => _cupomService.CupomAtualizar(apiKey, model, id);
        #endregion

        #region Cliente
        public ClienteModels ClienteListarTodos(string apiKey, int limit = 20, int offset = 0) => _clienteService.ClienteListarTodos(apiKey, limit, offset);

        public ClienteModels ClienteListarTodosDataModificacao(string apiKey, int limit = 20, int offset = 0) => _clienteService.ClienteListarTodosDataModificacao(apiKey, limit, offset);

        public ClienteEnderecoModels ClienteListarTodosEnderecos(string apiKey, int limit = 20, int offset = 0) => _clienteService.ClienteListarTodosEnderecos(apiKey, limit, offset);

        public ClienteDetalheModels ClienteListarPorCliente(string apiKey, string cliente, int limit = 20, int offset = 0) => _clienteService.ClienteListarPorCliente(apiKey, cliente, limit, offset);

        public object ClienteAdicionarCliente(string apiKey, ClienteAddModels model) => _clienteService.ClienteAdicionarCliente(apiKey, model);
        #endregion
    }
}
