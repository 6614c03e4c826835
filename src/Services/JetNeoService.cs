/*
 * Redeems a loyalty award as a JetNeo e-commerce coupon and forwards customer, order and product
 * queue operations to the JetNeo client services. Coupon checks its inputs, asks the points engine
 * to redeem the award, marks the integrated-store coupon as redeemed, records a PremioCupom for
 * the member and returns the coupon code. The other methods pass the integration key, credentials
 * and store id unchanged to the customer, order or product service.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class JetNeoService : IJetNeoService
    {
        private readonly CustomerService _customerService;
        private readonly OrderService _orderService;
        private readonly ProductService _productService;
        private readonly IPremioService _premioService;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;
        private readonly ICupomLojaIntegradaRepository _cupomLojaIntegradaRepository;

        public JetNeoService(
            CustomerService customerService,
            OrderService orderService,
            ProductService productService,
            IPremioService premioService,
            IMotorDePontoService motorDePontoService,
            IPremioCupomService premioCupomService,
            ICupomLojaIntegradaRepository cupomLojaIntegradaRepository)
        {
            _customerService = customerService;
            _orderService = orderService;
            _productService = productService;
            _premioService = premioService;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
            _cupomLojaIntegradaRepository = cupomLojaIntegradaRepository;
        }

        public Dictionary<string, string> Coupon(
            MembroGrupo configuracao, 
            Guid awardId, 
            decimal price, 
            CupomLojaIntegradaResultViewModels coupon,
            Guid store,
            string document,
            MembroCliente member
        )
        {
            // Any exception from the steps below, including the validation throws, is caught and
            // rethrown as a plain Exception that carries only the original message, so callers see
            // one exception type whatever failed.
            try
            {
                // A coupon without a usable Code is rejected before any external call, because the
                // code is sent to the points engine and returned to the caller.
                if (coupon == null || String.IsNullOrWhiteSpace(coupon.Code))
                {
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                if (configuracao == null)
                {
                    throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");
                }

                // The points engine call comes first, so if it fails nothing is written to the
                // coupon repository or the award coupon store. ResponsavelCadastro records the
                // route with store and document; for document "123" it ends in "/123".
                MotorDePontoResult motorDePontoApi =
                _motorDePontoService.Resgatar(new MotorDePonto()
                {
                    DescricaoCurta = "Resgate",
                    MembroPaiId = store,
                    Documento = document,
                    PremioId = awardId,
                    ResponsavelCadastro = $"plugin/redeem-award/{store}/{document}",
                    CodigoCupom = coupon.Code,
                    DetalheVenda = Newtonsoft.Json.JsonConvert.SerializeObject(coupon),
                    LocalVenda = LordaVio.Shared.Packages.Common.Enums.SettingsEnum.LocalVenda.Ecommerce,
                    Parceiro = LordaVio.Shared.Packages.Common.Enums.SettingsEnum.Parceiros.JetNeo
                });

                // Success is judged only by the Sucesso flag; the engine's Mensagem is reused
                // below as the coupon's usage instructions.
                if (!motorDePontoApi.Sucesso)
                {
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");
                }

                // Marks the integrated-store coupon identified by coupon.Id as redeemed for this
                // store, passing the document as both of the last two arguments.
                _cupomLojaIntegradaRepository.Resgatar(store, coupon.Id, true, document, document);

                // Records the coupon as an inactive fixed-value award worth price with one use.
                // Guid.Parse throws FormatException on a non-GUID member.Id, and by then the
                // engine redemption and the repository update have already run, because these
                // steps are not undone here.
                _premioCupomService.Adicionar(new PremioCupom()
                {
                    Ativo = false,
                    Codigo = coupon.Code,
                    CupomGerado = true,
                    MembroId = Guid.Parse(member.Id),
                    TipoDescricao = "Valor (R$)",
                    Documento = document,
                    Tipo = 2,
                    Valor = price,
                    PremioId = awardId,
                    MembroAceitaRegulamento = true,
                    DataResgate = Util.DataHoraBrasilia,
                    UsoMaximo = 1,
                    ComoUsar = motorDePontoApi.Mensagem,
                    ResponsavelCadastro = document
                });

                // Only the coupon code is returned, under the key "code".
                return new Dictionary<string, string> { { "code", coupon.Code } };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool ValidarApi(string username, string password, string storeId)
        {
            // Checks the credentials against JetNeo for one store id, through the customer
            // service.
            return _customerService.ValidApi(username, password, storeId);
        }

        /// <summary>
        /// Paging starts at 1 by default, and the page number passes straight to the JetNeo
        /// service.
        /// </summary>
        public IList<CustomerModels> CustomerAll(string integrationKey, string username, string password, string storeId, int page = 1)
        {
            return _customerService.CustomerAll(integrationKey, username, password, storeId, page);
        }

        /// <summary>
        /// Removal takes the list of queue entries and returns the result list that the customer
        /// service builds.
        /// </summary>
        public IList<ResultDeleteQueueModels> CustomerRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
        {
            return _customerService.CustomerRemove(integrationKey, username, password, storeId, list);
        }

        public IList<OrderModels> OrderAll(string integrationKey, string username, string password, string storeId, int page = 1)
        {
            return _orderService.OrderAll(integrationKey, username, password, storeId, page);
        }

        public OrderDetailsModels OrderBy(string integrationKey, string username, string password, string storeId, string orderId)
        {
            return _orderService.OrderBy(integrationKey, username, password, storeId, orderId);
        }

        /// <summary>
        /// Batch overload: it forwards the whole list of order ids to the order service's list
        /// overload.
        /// </summary>
        public IList<OrderDetailsModels> OrderBy(string integrationKey, string username, string password, string storeId, IList<string> orderIds)
        {
            return _orderService.OrderBy(integrationKey, username, password, storeId, orderIds);
        }

        public IList<StatusOrderModels> OrderAllStatus(string integrationKey, string username, string password, string storeId, int page = 1)
        {
            return _orderService.OrderAllStatus(integrationKey, username, password, storeId, page);
        }

        public IList<StatusOrderModels> OrderForStatus(string integrationKey, string username, string password, string storeId, string status, int page = 1)
        {
            return _orderService.OrderForStatus(integrationKey, username, password, storeId, status, page);
        }

        public IList<ResultDeleteQueueModels> OrderRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
        {
            return _orderService.OrderRemove(integrationKey, username, password, storeId, list);
        }

        public IList<ResultDeleteQueueModels> OrderStatusRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
        {
            return _orderService.OrderStatusRemove(integrationKey, username, password, storeId, list);
        }

        /// <summary>
        /// Returns the long value the order service gives back for the created order.
        /// </summary>
        public long OrderCreate(string integrationKey, string username, string password, string storeId, OrderCreateModels data)
        {
            return _orderService.OrderCreate(integrationKey, username, password, storeId, data);
        }

        public IList<ProductModels> ProductAll(string integrationKey, string username, string password, string storeId, int page = 1)
        {
            return _productService.ProductAll(integrationKey, username, password, storeId, page);
        }

        public IList<ResultDeleteQueueModels> ProductRemove(string integrationKey, string username, string password, string storeId, IList<DeleteQueueModels> list)
        {
            return _productService.ProductRemove(integrationKey, username, password, storeId, list);
        }
    }
}
