/*
 * Awards referral points to a member, with the amount depending on how many referrals the member
 * already has. Credito converts and validates the request and picks points from the referring
 * store's tiers. It fills location, partner and currency, marks the record active with type
 * Indicacao, and delegates key creation to a key service registered for Indicacao. It then prices
 * the points in reais, validates, stores and notifies the matching partner. Failures inside the
 * try block are returned as zero-point results.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Lang = LordaVio.Shared.Packages.ResourceManager.RManagerLang;
using Conv = LordaVio.Shared.Packages.Common.Extensions.ConverterExtension;
using LordaVio.Shared.Packages.Common.Extensions;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class IndicacaoService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly ILojaIndicacaoService  _lojaIndicacaoService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        /// <summary>
        /// Key builders by scoring type; the first whose TipoPontucacao is Indicacao fills the
        /// referral key.
        /// </summary>
        private readonly IEnumerable<IMotorDePontoChaveTipoService> _motorDePontoChaveTipoService;
        private readonly IEnumerable<IParceiroService> _parceiroServices;

        public IndicacaoService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices, ILojaIndicacaoService lojaIndicacaoService, IEnumerable<IMotorDePontoChaveTipoService> motorDePontoChaveTipoService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _lojaIndicacaoService = lojaIndicacaoService;
            _motorDePontoChaveTipoService = motorDePontoChaveTipoService;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Indicacao;

        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            var request = new MotorDePontoPostgreSql();
            // Runs before the try, so a conversion exception reaches the caller. The catch relies
            // on the Language and identifiers it fills.
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                MotorDePontoPostgreSqlValidation.ValidarParaPontuarIndicacao(request);

                request.PreencherListarPorDocumento(request);                
                // Points come from obj.IndicatorStore rather than the gamification rules, and must
                // be set before CalcularValorEmDinheiro reads request.Pontos.
                PreencherPontos(obj.IndicatorStore, request);
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = SettingsEnum.StatusPontuacao.Ativo;
                request.Tipo = SettingsEnum.TipoPontucacao.Indicacao;
                // The key builder receives both the view model and the entity, so it can use data
                // the entity does not hold.
                _motorDePontoChaveTipoService.FirstOrDefault(x => x.TipoPontucacao == SettingsEnum.TipoPontucacao.Indicacao).PreencherChave(obj, request);
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);

                MotorDePontoPostgreSqlValidation.ValidacaoFinal(request);

                // The row is stored before the partner is notified; an exception in the partner
                // call is still caught below.
                _motorDePontoRepository.Adicionar(request);
                _parceiroServices.FirstOrDefault(x => x.Parceiro == obj.PartnerGroupId)?.Adicionar(new CreditoParceiroViewModel
                {
                    Key = request.Chave,
                    StoreId = request.MembroPaiId,
                    Type = request.Tipo,
                    Points = request.Pontos,
                    Document = request.Documento,
                    AccountManager = request.ResponsavelCadastro,
                    ConversionPercent = obj.Rules.Regras.PorcentagemDeConversao
                });
                return RetornoFinal(request);
            }
            catch (Exception ex)
            {
                // A "duplicate key" storage message is swapped for the localized
                // already-registered message.
                if(ex.Message.Contains("duplicate key"))
                    ex = new Exception(Lang.JaCadastrado(request.Language));

                // Errors produce zero points with acumulo true and the exception attached.
                return Retorno(
                    pontos: 0,
                    tipoMoeda: (int)request.TipoMoeda,
                    request.MembroPaiId,
                    request.Documento,
                    acumulo: true,
                    exception: ex);
            }
        }

        /// <summary>
        /// Chooses points from the store's active referral tiers. It throws when the store config
        /// is missing or inactive, has no Resultado, or has no active tier.
        /// </summary>
        private void PreencherPontos(LojaIndicacaoPostgreSql obj, MotorDePontoPostgreSql request)
        {
            if (obj == null || !obj.Ativo)
                throw new Exception("Regra para indicação não configurada.");

            var lojaIndicacao = obj.Resultado;

            if (lojaIndicacao == null)
                throw new Exception("Regra para indicação não configurada.");

            var range = lojaIndicacao.Range.Where(x => x.Ativo).ToList();
            if (range == null || !range.Any())
                throw new Exception("Regra para indicação não configurada.");

            // Counts the member's existing referrals, keyed by document and parent member.
            var totalIndicacoes = _motorDePontoRepository.TotalIndicacoes(new MotorDePontoPostgreSql { Documento = request.Documento, MembroPaiId = request.MembroPaiId });
            // Picks the highest tier whose Total does not exceed the count. Example: tiers at 0, 5
            // and 10 with a count of 7 select the tier at 5.
            var resultado = range.OrderByDescending(x => x.Total).FirstOrDefault(x => x.Total <= totalIndicacoes);
            // When the count is below every tier, the lowest tier applies. Example: tiers at 3 and
            // 5 with a count of 1 select the tier at 3.
            if (resultado == null && range.Any())
            {
                resultado = range.OrderBy(x => x.Total).FirstOrDefault();
            }
            request.Pontos = resultado.Pontos;
        }
    }
}
