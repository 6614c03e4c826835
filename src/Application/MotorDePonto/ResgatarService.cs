/*
 * Records point redemptions in the points engine, both for internal prizes and for prizes issued
 * through an e-commerce partner. Debito validates the member's balance against the prize cost and
 * saves the redemption entry. DebitoParceiro asks the redemption-type service to prepare the
 * entry, balance and prize, then calls the injected partner service whose GrupoParceiroId matches
 * the request. After that it saves the entry and, when asked, the coupon log.
 * PrepararEmailDeResgate queues the redemption email as an unsent temporary dispatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using SettingsEnum = LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly IMotorDePontoTipoDeResgateService _motorDePontoTipoDeResgateService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IPremioService _premioService;
        private readonly IIntegracaoService _integracaoService;
        private readonly IPreparaEmailService _preparaEmailService;
        private readonly IPremioCupomLogService _premioCupomLogService;
        private readonly IDisparoTemporarioService _disparoTemporarioService;
        private readonly IEnumerable<IResgatarNoParceiroService> _resgatarNoParceiroService;
        /// <summary>
        /// Holds the log returned by the latest partner redemption in DebitoParceiro; it is set
        /// before the entry is saved and persisted after it.
        /// </summary>
        private PremioCupomLogViewModel _premioCupomLogViewModel;

        public ResgatarService(IMotorDePontoRepository motorDePontoRepository, IPremioService premioService, IMotorDePontoTipoDeResgateService motorDePontoTipoDeResgateService, IDisparoTemporarioService disparoTemporarioService, IEnumerable<IResgatarNoParceiroService> resgatarNoParceiroService, IIntegracaoService integracaoService, IPremioCupomLogService premioCupomLogService, IPreparaEmailService preparaEmailService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _premioService = premioService;
            _disparoTemporarioService = disparoTemporarioService;
            _premioCupomLogService = premioCupomLogService;
            _resgatarNoParceiroService = resgatarNoParceiroService;
            _motorDePontoTipoDeResgateService = motorDePontoTipoDeResgateService;
            _preparaEmailService = preparaEmailService;
            _integracaoService = integracaoService;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Resgate;

        public override MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj)
        {
            var model = new MotorDePontoPostgreSql();
            model.ConverterViewModelParaEntidade(obj);
            model.PreencherListarPorDocumento(model);
            // Validation runs before the remaining Preencher steps, so a rejected request stops
            // early.
            MotorDePontoPostgreSqlValidation.ValidarParaResgatar(model);
            model.PreencherListarLocalVenda(model);
            model.PreencherListarParceiro(model);
            model.PreencherListarTipoMoeda(model);
            // No money value is attached, and the entry is saved approved but with status
            // Pendente.
            model.ValorReais = 0;
            model.Ativo = true;
            model.Aprovado = true;
            model.Status = SettingsEnum.StatusPontuacao.Pendente;
            model.Tipo = SettingsEnum.TipoPontucacao.Resgate;

            // The inherited Saldo is checked twice: here for a zero or negative balance before the
            // prize lookup, and again below against the prize cost. The error message follows the
            // request language.
            if (Saldo.SaldoDePontoAtual <= 0)
                throw new Exception(RManagerLang.IsUsa(obj.Language) ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon." : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

            var premio = _premioService.ObterAtivoPor(new PremioViewModel
            {
                Id = (Guid) obj.AwardId,
                StoreId = obj.StoreId
            });

            if (premio is null || !premio.Ativo)
                throw new Exception("Nenhum prêmio encontrado.");

            // For example, a balance of 500 and a prize costing 800 throws here, and nothing is
            // saved.
            if (premio.Pontos > Saldo.SaldoDePontoAtual)
                throw new Exception(RManagerLang.IsUsa(obj.Language) ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon." : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");

            // SaldoAtual keeps the balance as it was before this redemption, and Pontos is the
            // prize cost.
            model.SaldoAtual = Saldo.SaldoDePontoAtual;
            model.Pontos = premio.Pontos;

            model.PremioId = premio.Id;
            model.PreencherPontosResgateEstornoOuResgate(model);
            model.PreencherDescricaoCurtaPremio(premio);
            model.PreencherDescricaoLongaResgate(model);
            model.PreencherChaveResgate(model, premio, Saldo.SaldoDePontoAtual);

            _motorDePontoRepository.Adicionar(model);

            return Retorno(model.Pontos, (int)model.TipoMoeda, model.MembroPaiId, model.Documento, false, null, null, null, null, true);
        }

        public override MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj)
        {
            MotorDePontoResgateValidation.ValidarPontos(obj.Points, obj.Language);
            MotorDePontoResgateValidation.ValidarSaldo(Saldo.SaldoDePontoAtual, obj.Language);
            // RealValue is derived from the rule's conversion percentage and the requested points.
            obj.RealValue = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, obj.Points);

            var model = new MotorDePontoPostgreSql();

            // TipoResgate receives an empty entity and returns the filled request, an updated
            // balance and the prize. Saldo is reassigned so that later steps use the returned
            // balance.
            var retornoTipoResgate = _motorDePontoTipoDeResgateService.TipoResgate(new TipoResgateViewModel
            {
                Request = model,
                MotorDePonto = obj,
                Saldo = Saldo
            });
            
            model = retornoTipoResgate.Request;
            Saldo = retornoTipoResgate.Saldo;
            var premio = retornoTipoResgate.Premio;

            // The partner service is chosen by PartnerGroupId among all injected implementations
            // and validated before use.
            var resgatarNoParceiroService = _resgatarNoParceiroService.FirstOrDefault(x => x.GrupoParceiroId == obj.PartnerGroupId);
            MotorDePontoResgateValidation.ValidarServico(resgatarNoParceiroService);

            var premioCupomLog = resgatarNoParceiroService.Resgatar(model, premio);
            // The partner call has already run at this point. For a manual product without final
            // approval, the method returns a waiting message and saves neither the entry nor the
            // coupon log.
            if (retornoTipoResgate.Tipo.IsManualProduct && !obj.FinalApproval)
                return Retorno(model.Pontos, (int)model.TipoMoeda, model.MembroPaiId, model.Documento, false, "Resgate solicitado com sucesso. Aguarde a aprovação e/ou reprovação do seu prêmio.");

            _premioCupomLogViewModel = premioCupomLog.Key;

            model.CodigoCupom = _premioCupomLogViewModel.Code;
            // DetalheVenda stores the partner's response, or the approval model, serialized as
            // JSON.
            model.DetalheVenda = Util.ObjectToJsonString(premioCupomLog.Value);

            model.Pontos = premio.Pontos;
            model.PremioId = premio.Id;
            model.PreencherPontosResgateEstornoOuResgate(model);
            model.PreencherDescricaoCurtaPremio(premio);
            model.PreencherDescricaoLongaResgate(model);
            model.PreencherChaveResgateParceiro(model, premio, retornoTipoResgate.Saldo.SaldoDePontoAtual);

            _motorDePontoRepository.Adicionar(model);
            retornoTipoResgate.Request = model;
            
            // The coupon log is written only when the redemption type asks for it, after the entry
            // is saved.
            if (retornoTipoResgate.IsAddCouponLog)
                _premioCupomLogService.Adicionar(_premioCupomLogViewModel);

            return Retorno(model.Pontos, (int)model.TipoMoeda, model.MembroPaiId, model.Documento, false, null, null, model.CodigoCupom);
        }

        public override void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail)
        {
            SendDefaultModels model = _preparaEmailService.Resgate(preparaEmail);

            // The email is queued as an active, unsent record whose Template is the JSON of the
            // prepared send model.
            var disparoTemporario = new DisparoTemporarioPostgreSql
            {
                Ativo = true,
                Enviado = false,    
                Template = JsonConvert.SerializeObject(model),
                MembroPaiId = preparaEmail.Resgate.Loja.Id,
                Id = Guid.NewGuid(),
                ResponsavelCadastro = preparaEmail.Resgate.ResponsavelCadastro,
                Documento = preparaEmail.Resgate.Membro.Documento,
                Tipo = (int)DisparoTemporarioTipoEnum.Resgate
            };

            // The key is built from the document, store id and type, so those properties must be
            // set before this call.
            disparoTemporario.PreencherChave(disparoTemporario.Documento, disparoTemporario.MembroPaiId, disparoTemporario.Tipo);

            _disparoTemporarioService.Adicionar(disparoTemporario);
        }
    }
}
