/*
 * Credits points to the member who referred a friend. Credito copies the view model into a new
 * points entity and checks that a friend's contact was given and that the store has an active
 * referral rule. It then fills lists, flags, key and cash value, validates the entity and stores
 * it. The credit is passed to the partner service matching PartnerGroupId, if any. Every exception
 * becomes a failed result, and duplicate keys are reported as already registered.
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
	public class QuemIndicouService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        readonly ILojaIndicacaoService _lojaIndicacaoService;
        readonly IEnumerable<IParceiroService> _parceiroServices;
        readonly IMotorDePontoRepository _motorDePontoRepository;

        public QuemIndicouService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices, ILojaIndicacaoService lojaIndicacaoService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _lojaIndicacaoService = lojaIndicacaoService;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.QuemIndicou;

        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            MotorDePontoPostgreSql request = new MotorDePontoPostgreSql();
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                /// Validar tipo de acordo com a entidade
                MotorDePontoPostgreSqlValidation.ValidarParaPontuar(request);

                #region Preenche atributos customizados
                request.PreencherListarPorDocumento(request);

                // DadoIndicacao holds the friend's contact. A null, empty or whitespace value
                // stops the credit before the rule lookup.
                if (string.IsNullOrWhiteSpace(request.DadoIndicacao))
                {
                    throw new Exception("Nenhum e-mail e/ou whats encontrado, informe o contato do seu amigo(a).");
                }

                // The referral rule is looked up by the store id taken from the view model. A
                // missing or inactive rule aborts the credit with a configuration error.
                LojaIndicacaoPostgreSql lojaIndicacao = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel { StoreId = obj.StoreId });
                if (lojaIndicacao == null || !lojaIndicacao.Ativo)
                {
                    throw new Exception("Regra para indicação não configurada.");
                }

                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                // The record is saved active with Status Aprovado while its Aprovado flag is
                // false.
                request.Aprovado = false;
                request.Status = SettingsEnum.StatusPontuacao.Aprovado;
                request.Tipo = SettingsEnum.TipoPontucacao.QuemIndicou;
                request.PreencherChaveQuemIndicou(request);
                // This service sets no points itself, so the cash value uses whatever Pontos the
                // conversion and fill calls above left on the entity.
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);
                #endregion

                MotorDePontoPostgreSqlValidation.ValidacaoFinal(request);

                _motorDePontoRepository.Adicionar(request);

                // As with the survey credit, only the first partner service whose Parceiro equals
                // PartnerGroupId receives the credit, and none is called when nothing matches.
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
                // A database duplicate-key error is reported in the request's language as already
                // registered.
                if (ex.Message.Contains("duplicate key"))
                {
                    ex = new Exception(RManagerLang.JaCadastrado(request.Language));
                }
                return Retorno(0, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, true, exception: ex);
            }
        }
    }
}
