/*
 * Credits points for a questionnaire answer. Credito copies the view model into a new points
 * entity, validates it for survey scoring, and fills its lists, points, flags, key and cash value.
 * It then runs a final validation and stores the entity. The stored credit is forwarded to the
 * partner service whose Parceiro matches the request's PartnerGroupId, if one exists. Any
 * exception inside the try block becomes a failed result instead of propagating, and duplicate-key
 * errors are reworded into a localized "already registered" message.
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
	public class PesquisaService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        readonly ILojaQuizService _lojaQuizService;
        readonly IEnumerable<IParceiroService> _parceiroServices;
        readonly IQuizRespostaService _quizRespostaService;
        readonly IMotorDePontoRepository _motorDePontoRepository;

        public PesquisaService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices, ILojaQuizService lojaQuizService, IQuizRespostaService quizRespostaService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _quizRespostaService = quizRespostaService;
            _lojaQuizService = lojaQuizService;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Questionario;

        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            // Created outside the try block so the catch can still read Language, TipoMoeda,
            // MembroPaiId and Documento from it when it builds the failure result.
            MotorDePontoPostgreSql request = new MotorDePontoPostgreSql();
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                /// Validar tipo de acordo com a entidade
                MotorDePontoPostgreSqlValidation.ValidarParaPontuarPesquisa(request);

                #region Preenche atributos customizados
                request.PreencherListarPorDocumento(request);

                // Points come from the active question-store result. This must run before
                // CalcularValorEmDinheiro below, which reads request.Pontos.
                PreencherPontos(obj, request);

                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = SettingsEnum.StatusPontuacao.Aprovado;
                request.Tipo = SettingsEnum.TipoPontucacao.Questionario;
                request.PreencherChavePesquisa(request);
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);
                #endregion

                MotorDePontoPostgreSqlValidation.ValidacaoFinal(request);

                // The record is stored before the partner call. If that call throws, the record
                // stays saved while the caller still receives a failure result.
                _motorDePontoRepository.Adicionar(request);

                // Only the first partner service with a matching Parceiro is called. When none
                // matches, the null-conditional skips the call and the credit stays local.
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
                // A repeated insert with the same key fails with a database message containing
                // "duplicate key". That message is replaced by one in the request's language.
                if (ex.Message.Contains("duplicate key"))
                {
                    ex = new Exception(RManagerLang.JaCadastrado(request.Language));
                }
                return Retorno(0, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, true, exception: ex);
            }
        }

        /// <summary>
        /// Throws unless the view model, QuestionStore and Resultado are non-null, the store is
        /// active and at least one result is active. The catch in Credito turns that exception into
        /// a failed result. With results [inactive 10, active 5, active 8], Pontos becomes 5, the
        /// first active one.
        /// </summary>
        private void PreencherPontos(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            if (obj != null
                && obj.QuestionStore != null
                && obj.QuestionStore.Resultado != null
                && obj.QuestionStore.Ativo
                && obj.QuestionStore.Resultado.Any(x => x.Ativo))
            {
                request.Pontos = obj.QuestionStore.Resultado.FirstOrDefault(x => x.Ativo).Pontos;
            }
            else
            {
                throw new Exception("Regra para pesquisa não configurada.");
            }
        }
    }
}
