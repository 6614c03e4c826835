/*
 * Awards photo points to a member from the active Foto gamification rule. Credito converts the
 * view model to an entity and validates it for gamification. It fills document data, points, sale
 * location, partner and currency, marks the record active and approved with type Foto, builds the
 * photo key and prices the points in reais. It stores the record, then forwards the credit to the
 * partner service matching the partner group. Errors inside the try block are returned as a
 * zero-point result holding the exception.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Extensions;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;
using Lang = LordaVio.Shared.Packages.ResourceManager.RManagerLang;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class FotoService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        /// <summary>
        /// The credit goes to the first service whose Parceiro equals obj.PartnerGroupId, or to
        /// none if nothing matches.
        /// </summary>
        private readonly IEnumerable<IParceiroService> _parceiroServices;

        public FotoService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Foto;

        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            var request = new MotorDePontoPostgreSql();
            // Outside the try, so a conversion exception propagates. The catch later reads
            // request.Language, TipoMoeda, MembroPaiId and Documento set here.
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                MotorDePontoPostgreSqlValidation.ValidarParaPontuarGamification(request);


                request.PreencherListarPorDocumento(request);
                // Required before CalcularValorEmDinheiro, which converts request.Pontos. A
                // missing active Foto rule throws and is handled by the catch.
                PreencherPontos(obj, request);
                request.PreencherListarLocalVenda(request);                               
                request.PreencherListarParceiro(request);                               
                request.PreencherListarTipoMoeda(request);
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = SettingsEnum.StatusPontuacao.Ativo;
                request.Tipo = SettingsEnum.TipoPontucacao.Foto;
                // The key is built after Tipo is set and is passed to the partner as Key.
                request.PreencherChaveFoto(request);
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);


                // The record is added before the partner call, so a partner exception is caught
                // after the record already exists.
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
                // A message containing "duplicate key" becomes the localized already-registered
                // text in the request's language.
                if(ex.Message.Contains("duplicate key"))
                    ex = new Exception(Lang.JaCadastrado(request.Language));

                // Failures produce zero points with acumulo true and the exception attached
                // instead of throwing.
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
        /// Copies the Pontos of the active Foto rule onto the request. It throws when the view
        /// model, rules, gamification list or an active Foto entry is missing.
        /// </summary>
        private void PreencherPontos(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {    
            if (obj == null || 
                obj.Rules == null ||
                obj.Rules.Regras.Gamificacao == null || 
                !obj.Rules.Regras.Gamificacao.Any(x => x.Tipo == SettingsEnum.TipoPontucacao.Foto && x.Ativo))
            {
                throw new Exception("Regra para foto não configurada.");
            }

            // The Any check above ensures a match. If more than one active Foto entry exists, the
            // first one is used.
            request.Pontos = obj.Rules.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Foto && x.Ativo).Pontos;
        }
    }
}
