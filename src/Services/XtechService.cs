/*
 * Exposes the Xtech store operations by delegating every method except Coupon to the client,
 * coupon, order and product services, passing the store path and API key through unchanged. Coupon
 * adds a redemption flow: it loads the award, creates a single-use coupon on the store, records
 * the redemption with the points engine, then saves a PremioCupom record and returns the generated
 * code. The later steps use the coupon code returned by the store, so the store call must come
 * first.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class XtechService : IXtechService
    {
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService;
        private readonly PedidoService _pedidoService;
        private readonly ProdutoService _produtoService;

        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;

        public XtechService(ClienteService clienteService,
                             CupomService cupomService,
                             PedidoService pedidoService,
                             ProdutoService produtoService,
                             IPremioService premioService,
                             IMotorDePontoService motorDePontoService,
                             IPremioCupomService premioCupomService
                             )
        {
            _clienteService = clienteService;
            _cupomService = cupomService;
            _pedidoService = pedidoService;
            _produtoService = produtoService;

            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }

        /// <summary>
        /// Checks the store credentials by delegating to the coupon service with the given page and
        /// page size.
        /// </summary>
        public bool ValidApi(string pathUrl, string apiKey, int page = 1, int per_page = 100)
        {
            return _cupomService.ValidApi(pathUrl, apiKey, page, per_page);
        }

        /// <summary>
        /// The isCoupon flag picks between a discount coupon built from the award value and a
        /// free-shipping coupon; storeId and document identify the member to the points engine.
        /// </summary>
        public Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string domain, string tokenApi, MembroCliente member, bool isCoupon = true)
        {
            Premio premio = _premioService.ObterId(new Premio { Id = awardid });

            // A missing award, or one with a blank name, aborts before anything is sent to the
            // store.
            if (premio is null || string.IsNullOrWhiteSpace(premio.Nome))
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

            try
            {
                // Discount coupons use a percent or fixed reduction depending on whether
                // Util.Desconto accepts the award category, with reduction_amount from
                // Util.RemoveDecimal of ValorCupom; free-shipping ones use shipping with amount 0.
                // The coupon applies to the whole order, allows one use, and is valid from the
                // current Brasília date until fifteen years later.
                var data = new CupomModels
                {
                    coupon = new DataModels
                    {
                        code = GerarCupomHelper.GerarPor(document),
                        apply_type = "whole_order",
                        reduction_target = isCoupon ? "price" : "shipping",
                        reduction_type = isCoupon ? Util.Desconto(premio.PremioCategoriaId) ? "percent" : "fixed" : "shipping",
                        reduction_amount = isCoupon ? Util.RemoveDecimal(premio.ValorCupom).ToString() : "0",
                        start_date = Util.DataHoraBrasilia.ToString("yyyy-MM-dd"),
                        end_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd"),
                        max_uses = "1",
                        limit_per_user = "0",
                        min_value = "0",
                        min_product_quantity = "0",
                        spent_amount = "0",
                        status = "1",
                    }
                };

                // Free-shipping requests carry only a code, generated separately from the same
                // document.
                var coupon = new CupomShippingModels
                {
                    coupon = new DataShippingModels
                    {
                        code = GerarCupomHelper.GerarPor(document)
                    }
                };

                // Only one of the two models is sent, chosen by isCoupon.
                var cupomResult = isCoupon ? _cupomService.CupomAdd(domain, tokenApi, data) : _cupomService.CupomAddShipping(domain, tokenApi, coupon);
                // An empty result skips this check; a non-empty result whose first entry has no
                // code stops the redemption before the points engine is called.
                if (cupomResult.Count > 0)
                {
                    if (string.IsNullOrWhiteSpace(cupomResult.FirstOrDefault()?.code))
                    {
                        throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                    }
                }

                // The points engine records the redemption against the store and document, with
                // the coupon code and the full store response serialized as sale detail; a false
                // Sucesso aborts with an exception.
                if (!_motorDePontoService.Resgatar(new MotorDePonto
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = storeId,
                    Documento = document,
                    PremioId = awardid,
                    ResponsavelCadastro = $"plugin/redeem-award/{storeId}/{document}",
                    CodigoCupom = cupomResult.FirstOrDefault().code,
                    DetalheVenda = JsonConvert.SerializeObject(cupomResult),
                    LocalVenda = SettingsEnum.LocalVenda.Carrinho,
                    Parceiro = SettingsEnum.Parceiros.Xtech
                }).Sucesso) throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // The saved record is created inactive and flagged as generated; Tipo is 1 for a
                // percent discount, 2 for a fixed value and 3 for free shipping, matching the
                // TipoDescricao text, and Guid.Parse throws FormatException if the member id is
                // not a GUID.
                _premioCupomService.Adicionar(new PremioCupom
                {
                    Ativo = false,
                    Codigo = cupomResult.FirstOrDefault()?.code,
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

                return new Dictionary<string, string> { { "code", cupomResult.FirstOrDefault()?.code } };
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Fetches one product by its numeric id from the store.
        /// </summary>
        public ProductModels Produto(string pathUrl, string apiKeyStore, long productId)
        {
            return _produtoService.Produto(pathUrl, apiKeyStore, productId);
        }

        public ProductXtechModels ProdutoUpdate(string pathUrl, string apiKey, string id, object data)
        {
            return _produtoService.ProdutoUpdate(pathUrl, apiKey, id, data);
        }

        /// <summary>
        /// Returns the product service's boolean result for the stock update as is.
        /// </summary>
        public bool ProdutoUpdateStock(string pathUrl, string apiKey, object data)
        {
            return _produtoService.ProdutoUpdateStock(pathUrl, apiKey, data);
        }

        public IList<ProductListModels> ProdutoListarTodos(string pathUrl, string apiKeyStore, int page = 1, int perPage = 100)
        {
            return _produtoService.ProdutoListarTodos(pathUrl, apiKeyStore, page, perPage);
        }

        /// <summary>
        /// Several Pedido overloads exist; this one pages through orders with a default page size
        /// of 100, while the date-range overload defaults to 5000 per page.
        /// </summary>
        public IList<OrderUpdateModels> Pedido(string pathUrl, string apiKeyStore, int page = 1, int per_page = 100)
        {
            return _pedidoService.Pedido(pathUrl, apiKeyStore, page, per_page);
        }

        /// <summary>
        /// Filters orders by a status string, with a smaller default page size of 50.
        /// </summary>
        public IList<OrderUpdateModels> PedidoPorStatus(string pathUrl, string apiKeyStore, string status, int page = 1, int per_page = 50)
        {
            return _pedidoService.PedidoPorStatus(pathUrl, apiKeyStore, status, page, per_page);
        }

        public IList<OrdersXtechModels> PedidoListarPedidoPor(string pathUrl, string apiKeyStore, DateTime start, DateTime end, int page = 1)
        {
            return _pedidoService.PedidoListarPedidoPor(pathUrl, apiKeyStore, start, end, page);
        }
        public IList<OrderUpdateModels> Pedido(string pathUrl, string apiKeyStore, DateTime start, DateTime end, int page = 1, int per_page = 5000)
        {
            return _pedidoService.Pedido(pathUrl, apiKeyStore, start, end, page, per_page);
        }

        public OrderModels PedidoDetalhe(string pathUrl, string apiKeyStore, string id)
        {
            return _pedidoService.PedidoDetalhe(pathUrl, apiKeyStore, id);
        }

        /// <summary>
        /// The IQueryable overloads forward either a date range with a list of statuses, or raw
        /// JSON strings, to the order service.
        /// </summary>
        public IQueryable<PedidoModels> Pedido(string pathUrl, string apiKeyStore, DateTime start, DateTime end, IList<string> status)
        {
            return _pedidoService.Pedido(pathUrl, apiKeyStore, start, end, status);
        }

        public IQueryable<PedidoModels> Pedido(string json, IList<PedidoModels> list)
        {
            return _pedidoService.Pedido(json, list);
        }

        public IQueryable<PedidoModels> Pedido(IList<string> json)
        {
            return _pedidoService.Pedido(json);
        }

        /// <summary>
        /// Lists the store's coupons one page at a time.
        /// </summary>
        public IList<CupomListModels> CupomListarTodos(string pathUrl, string apiKey, int page = 1, int per_page = 100)
        {
            return _cupomService.CupomListarTodos(pathUrl, apiKey, page, per_page);
        }

        /// <summary>
        /// Creates a coupon from whatever payload object the caller supplies, unlike Coupon, which
        /// builds the payload itself.
        /// </summary>
        public IList<CupomResultModels> CupomAdd(string pathUrl, string apiKey, object data)
        {
            return _cupomService.CupomAdd(pathUrl, apiKey, data);
        }

        public IList<CupomResultModels> CupomAddShipping(string pathUrl, string apiKey, object data)
        {
            return _cupomService.CupomAddShipping(pathUrl, apiKey, data);
        }

        #region Cliente

        /// <summary>
        /// Lists store customers page by page, defaulting to 100 per page.
        /// </summary>
        public IEnumerable<ClienteModels> ClienteListarTodos(string pathUrl, string apiKey, int page = 1, int per_page = 100)
        {
            return _clienteService.ClienteListarTodos(pathUrl, apiKey, page, per_page);
        }
        #endregion
    }
}
