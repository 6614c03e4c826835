/*
 * Links a store to the TrayCorp e-commerce partner: most public methods forward to the order,
 * customer and current-account services, and Coupon turns a member's available cashback into
 * credit on their TrayCorp current account. The two private helpers find the store's partner group
 * record and use its ApiKeyParceiro as the authorization token, throwing when it is missing or
 * blank. Coupon runs in a fixed order: it confirms the email through the partner, reads the
 * balance, creates a code, redeems through the points engine, then posts the credit, and each step
 * throws to stop the ones after it.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Services;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class TrayCorpService : ITrayCorpService
    {
        private readonly CurrentAccountService _currentAccountService;
        private readonly CustomerService _customerService;
        private readonly OrderService _orderService;
        private readonly IPremioService _premioService;
        private readonly IMembroGrupoRepository _membroGrupoRepository;
        private readonly IMotorDePontoService _motorDePontoService;
        private readonly IPremioCupomService _premioCupomService;


        public TrayCorpService(CurrentAccountService currentAccountService, CustomerService customerService, OrderService orderService, IPremioService premioService, IMembroGrupoRepository membroGrupoRepository, IMotorDePontoService motorDePontoService, IPremioCupomService premioCupomService)
        {
            _currentAccountService = currentAccountService;
            _customerService = customerService;
            _orderService = orderService;
            _premioService = premioService;
            _membroGrupoRepository = membroGrupoRepository;
            _motorDePontoService = motorDePontoService;
            _premioCupomService = premioCupomService;
        }

        public bool ValidApi(ParameterFilterModels filter)
        {
            return _currentAccountService.ValidApi(filter);
        }

        /// <summary>
        /// Returns the Value of the member's current account, found by email, using the token from
        /// the store's TrayCorp partner group.
        /// </summary>
        private decimal ListarCreditoEmConta(FilterTrayCorpViewModels filtro)
        {
            var grupoParceiro = _membroGrupoRepository.ListarMembroPaiId(filtro.StoreId, Settings.GrupoParceiroTrayCorpId);

            if (grupoParceiro == null || string.IsNullOrWhiteSpace(grupoParceiro.ApiKeyParceiro))
                throw new Exception("Nenhum token encontrado.");

            var traycorpliente = _currentAccountService.CurrentAccountFilter(new ParameterFilterModels()
            {
                TokenAuthorization = grupoParceiro.ApiKeyParceiro
            }, filtro.Email);

            return traycorpliente.Value;
        }

        /// <summary>
        /// Posts CouponValue as a current-account credit with Description as its note, then returns
        /// only the coupon code; the posting call's own result is not read.
        /// </summary>
        private CouponTrayCorpAddResultViewModels CadastrarCreditoEmConta(CouponTrayCorpAddViewModels obj)
        {
            var grupoParceiro = _membroGrupoRepository.ListarMembroPaiId(obj.StoreId, Settings.GrupoParceiroTrayCorpId);

            if (grupoParceiro == null || string.IsNullOrWhiteSpace(grupoParceiro.ApiKeyParceiro))
                throw new Exception("Nenhum token encontrado.");

            _currentAccountService.CurrentAccountAdd(new ParameterFilterModels()
            {
                TokenAuthorization = grupoParceiro.ApiKeyParceiro
            }, new CurrentAccountAddModels()
            {
                observacao = obj.Description,
                valor = obj.CouponValue
            }, obj.Email);

            return new CouponTrayCorpAddResultViewModels
            {
                Code = obj.Code
            };
        }

        public object Coupon(string document, Guid storeId, MembroCliente member)
        {
            // The nested try swallows any failure of the email check, including a missing token or
            // a null member, and throws "Nenhum e-mail encontrado." instead; the balance it
            // returns is discarded.
            try
            {
                // SE NAO TIVER EMAIL NA API DE ORIGEM, NAO DEIXA GERAR CUPOM.
                try { ListarCreditoEmConta(new FilterTrayCorpViewModels { StoreId = storeId, Email = member.Email }); }
                catch { throw new Exception("Nenhum e-mail encontrado."); }

                // SaldoEmDinheiroDisponivel is cast to decimal here and in the later uses, and a
                // value of zero or below stops the redemption with the insufficient-balance
                // message.
                var b = _motorDePontoService.SaldoEmReaisDisponivelParaResgate(storeId, document);

                if ((decimal)b.SaldoEmDinheiroDisponivel <= 0) throw new Exception("Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

                // The coupon code comes from the document through GerarCupomHelper, and a blank
                // code ends the call before any points are redeemed.
                var codigoCupom = GerarCupomHelper.GerarPor(document);

                if (string.IsNullOrWhiteSpace(codigoCupom)) throw new Exception("Desculpe, ocorreu algum erro ao tentar cadastrar o cupom, tente novamente.");

                // The redemption records the document as both the member and ResponsavelCadastro,
                // with platform sale, the TrayCorp partner and point currency.
                var motorDePonto = _motorDePontoService.ResgatarValorEmReais(new MotorDePontoResgatarReais
                {
                    Documento = document,
                    CodigoCupom = codigoCupom,
                    MembroPaiId = storeId,
                    LocalVenda = SettingsEnum.LocalVenda.PLATAFORMA,
                    Parceiro = SettingsEnum.Parceiros.TrayCorp,
                    ResponsavelCadastro = document,
                    TipoMoeda = SettingsEnum.TipoMoeda.PONTO
                });

                // A null coupon code and an unsuccessful result give the same generic message, so
                // callers cannot tell the two cases apart.
                if (motorDePonto.CodigoCupom == null)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                if (!motorDePonto.Sucesso)
                    throw new Exception("Desculpe, ocorreu algum erro, tente novamente.");

                // The credited amount is the full balance read before the redemption, not a value
                // returned by the points engine.
                CadastrarCreditoEmConta(new CouponTrayCorpAddViewModels
                {
                    StoreId = storeId,
                    CouponValue = (decimal)b.SaldoEmDinheiroDisponivel,
                    Document = document,
                    Email = member.Email,
                    Description = "Resgate de cashback",
                    Code = codigoCupom,
                });

                // The confirmation text is built by Settings.ResgateCashback from the balance
                // formatted with Util.GetMoneyReal.
                var msg = Settings.ResgateCashback(Util.GetMoneyReal((decimal)b.SaldoEmDinheiroDisponivel));

                return new { Sucesso = true, Message = msg };
            }
            catch (Exception)
            {
                // A plain throw passes the original exception on with its stack trace, so callers
                // see the same message that the step above produced.
                throw;
            }
        }

        public IList<OrdersModels> OrderFilter(ParameterFilterModels filter)
        {
            return _orderService.OrderFilter(filter);
        }

        public IList<OrdersSituationsModels> OrderFilterSituations(ParameterFilterModels filter)
        {
            return _orderService.OrderFilterSituations(filter);
        }

        public OrdersModels OrderFilterId(ParameterFilterModels filter, string id)
        {
            return _orderService.OrderFilterId(filter, id);
        }

        public IList<CustomerModels> CustomerFilter(ParameterFilterModels filter)
        {
            return _customerService.CustomerFilter(filter);
        }

        public long CustomerAdd(ParameterFilterModels filter, CustomerModels customer)
        {
            return _customerService.CustomerAdd(filter, customer);
        }

        /// <summary>
        /// Unlike the private helpers, the public current-account methods use whatever token the
        /// caller puts in the filter, with no partner group lookup.
        /// </summary>
        public CurrentAccountResultModels CurrentAccountFilter(ParameterFilterModels filter, string email)
        {
            return _currentAccountService.CurrentAccountFilter(filter, email);
        }

        public void CurrentAccountAdd(ParameterFilterModels filter, CurrentAccountAddModels obj, string email)
        {
            _currentAccountService.CurrentAccountAdd(filter, obj, email);
        }
    }
}
