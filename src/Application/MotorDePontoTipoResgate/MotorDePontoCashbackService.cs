/*
 * Redeems an award as a partner coupon. The partner service whose group id matches PartnerGroupId
 * issues the coupon, and then the redemption row, a points credit record and, when enabled, the
 * coupon log are written in that order. A localized message with the coupon code is returned. The
 * parts share state through TipoResgateViewModel: DebitoParceiro updates Request and sets
 * PremioCupomLog before the two helpers read them.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoTipoResgate
{
    public class MotorDePontoCashbackService : BaseMotorDePontoService, IMotorDePontoTipoResgateService
    {
        private readonly IMotorDePontoCreditoService _motorDePontoCreditoService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IPremioCupomLogService _premioCupomLogService;
        private readonly IEnumerable<IResgatarNoParceiroService> _resgatarNoParceiroService;
        public MotorDePontoCashbackService(
            IMotorDePontoRepository motorDePontoRepository,
            IEnumerable<IResgatarNoParceiroService> resgatarNoParceiroService,
            IPremioCupomLogService premioCupomLogService,
            IMotorDePontoCreditoService motorDePontoCreditoService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _premioCupomLogService = premioCupomLogService;
            _resgatarNoParceiroService = resgatarNoParceiroService;
            _motorDePontoCreditoService = motorDePontoCreditoService;
        }

        public string Tipo => "cashback";

        public MotorDePontoResultPostgreSql DebitoParceiro(TipoResgateViewModel viewModel)
        {
            // FirstOrDefault returns null when no registered partner service has this group id,
            // and ValidarServico checks the result before use. If two services share a group id,
            // the first one registered wins.
            var resgatar = _resgatarNoParceiroService.FirstOrDefault(x => x.GrupoParceiroId == viewModel.MotorDePonto.PartnerGroupId);
            MotorDePontoResgateValidation.ValidarServico(resgatar);

            // The partner call runs before any local write, so an exception from it, such as the
            // WooCommerce empty-response error, leaves nothing stored here.
            var resultado = resgatar.Resgatar(viewModel.Request, viewModel.Premio);
            var logAdd = resultado.Key;
            // Code can be null, as it is for a manually approved WooCommerce product award.
            viewModel.Request.CodigoCupom = logAdd.Code;
            // The partner's raw result is kept as JSON. For WooCommerce this is the coupon
            // response or the approval request.
            viewModel.Request.DetalheVenda = Util.ObjectToJsonString(resultado.Value);
            viewModel.Request.Pontos = viewModel.Premio.Pontos;
            viewModel.Request.PremioId = viewModel.Premio.Id;
            viewModel.Request.PreencherPontosResgateEstornoOuResgate(viewModel.Request);
            viewModel.Request.PreencherDescricaoCurtaPremio(viewModel.Premio);
            viewModel.Request.PreencherDescricaoLongaResgate(viewModel.Request);
            viewModel.Request.PreencherChaveResgateParceiro(viewModel.Request, viewModel.Premio, viewModel.Saldo.SaldoDePontoAtual);
            // The credit record below reads Chave, Pontos and ValorConvertidoEmReais from this
            // same request, so the Preencher calls above must stay ahead of it.
            _motorDePontoRepository.Adicionar(viewModel.Request);

            AdicionarMotorDePontosCredito(viewModel);

            viewModel.PremioCupomLog = logAdd;
            AdicionarPremioCupomLog(viewModel);

            var message = $"Parabéns {viewModel.Membro.PrimeiroNome}, seu resgate foi concluido com sucesso!{Environment.NewLine}Aplique o cupom <strong>{viewModel.Request.CodigoCupom}</strong>, no momento que for concluir sua compra.";

            // The English text replaces the Portuguese default only when RManagerLang.IsUsa
            // accepts the engine's Language. Both texts wrap the coupon in a strong tag.
            if (RManagerLang.IsUsa(viewModel.MotorDePonto.Language))
            {
                message = $"Congratulations {viewModel.Membro.PrimeiroNome}, your redemption has been completed successfully!{Environment.NewLine}Apply the coupon <strong>{viewModel.Request.CodigoCupom}</strong> when completing your purchase.";
            }

            return Retorno(viewModel.Request.Pontos, (int)viewModel.Request.TipoMoeda, viewModel.Request.MembroPaiId, viewModel.Request.Documento, false, message, null, viewModel.Request.CodigoCupom);
        }

        public void AdicionarMotorDePontosCredito(TipoResgateViewModel viewModel)
        {
            // Credited is false only for the LojaMista partner. Each call creates a new Guid, so
            // two calls write two credit records.
            var request = new MotorDePontosCreditoViewModel
            {
                AccountManager = viewModel.Request.ResponsavelCadastro,
                Credit = viewModel.Request.ValorConvertidoEmReais,
                Partner = viewModel.MotorDePonto.PartnerGroupId,
                Points = viewModel.Request.Pontos,
                UserAgent = viewModel.MotorDePonto.UserAgent,
                Document = viewModel.Request.Documento,
                StoreId = viewModel.Request.MembroPaiId,
                Key = viewModel.Request.Chave,
                Id = Guid.NewGuid(),
                Type = SettingsEnum.TipoPontucacao.Resgate,
                Active = true,
                Reversed = false,
                Credited = viewModel.Request.Parceiro != SettingsEnum.Parceiros.LojaMista,
            };

            _motorDePontoCreditoService.Adicionar(request);
        }

        public void AdicionarPremioCupomLog(TipoResgateViewModel viewModel)
        {
            // Logs only when IsAddCouponLog is set. PremioCupomLog must already be assigned, which
            // DebitoParceiro does just before calling this.
            if (viewModel.IsAddCouponLog)
                _premioCupomLogService.Adicionar(viewModel.PremioCupomLog);
        }
    }
}
