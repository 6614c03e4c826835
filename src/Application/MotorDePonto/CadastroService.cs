/*
 * Credits welcome points for a new registration, following the same sequence as the birthday flow.
 * It converts the view model, validates it, fills from the document, takes points from the active
 * Cadastro rule, fills welcome descriptions, lists and the registration key, computes the money
 * value, stores the entry and notifies the matching partner service. There is no member-existence
 * check here. Failures, including a missing rule, come back as a result with Sucesso false, and
 * the balance fields appear only when request.ComRetorno is set.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class CadastroService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IEnumerable<IParceiroService> _parceiroServices;

        public CadastroService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Cadastro;

        /// <summary>
        /// The entity is created outside the try so that the catch can still read its language,
        /// currency type, MembroPaiId and document.
        /// </summary>
        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            var request = new MotorDePontoPostgreSql();
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                // Uses the general ValidarParaPontuar check rather than the birthday-specific one.
                MotorDePontoPostgreSqlValidation.ValidarParaPontuar(request);

                request.PreencherListarPorDocumento(request);

                // Must run before the money conversion below, which reads request.Pontos; a
                // missing welcome rule throws from here.
                PreencherPontos(obj, request);

                request.PreencherDescricaoLongaCadastro(request);
                request.PreencherDescricaoCurtaBemVindo(request);
                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                // Stored entries are always active, approved and confirmed, whatever the view
                // model carried.
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = SettingsEnum.StatusPontuacao.Confirmado;
                request.Tipo = SettingsEnum.TipoPontucacao.Cadastro;

                // The registration key is built after Tipo is set to Cadastro.
                request.PreencherChaveCadastro(request);

                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);

                MotorDePontoPostgreSqlValidation.ValidacaoFinal(request);

                // If this insert throws, the partner call below is skipped and the catch builds
                // the failure result.
                _motorDePontoRepository.Adicionar(request);

                // Only the first partner service whose Parceiro equals PartnerGroupId is notified;
                // with no match the credit still succeeds.
                var parceiro = _parceiroServices.FirstOrDefault(x => x.Parceiro == obj.PartnerGroupId);
                parceiro?.Adicionar(new CreditoParceiroViewModel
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
                // A message containing "duplicate key" is swapped for the localized
                // already-registered text.
                if (ex.Message.Contains("duplicate key"))
                {
                    ex = new Exception(RManagerLang.JaCadastrado(request.Language));
                }

                // Zero points are reported, and comSaldo follows request.ComRetorno, so a request
                // without a return gets a result without balance fields.
                return Retorno(0, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, true, exception: ex, comSaldo: request.ComRetorno);
            }
        }

        /// <summary>
        /// Same lookup as the birthday service but filtered on Cadastro: the first active entry
        /// supplies the points, and the absence of any active entry throws the welcome-rule
        /// message.
        /// </summary>
        private void PreencherPontos(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            if (obj == null || obj.Rules == null || obj.Rules.Regras.PontosExtra == null || !obj.Rules.Regras.PontosExtra.Any(x => x.Tipo == SettingsEnum.TipoPontucacao.Cadastro && x.Ativo))
                throw new Exception("Regra para bem-vindo não configurada.");

            request.Pontos = obj.Rules.Regras.PontosExtra.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Cadastro && x.Ativo).Pontos;
        }
    }
}
