/*
 * Records a value return in the points engine. The incoming view model is tagged with the
 * DevolverValor type and its document is normalized, then it is converted into a
 * MotorDePontoPostgreSql entity. The entity is validated, enriched through its own Preencher
 * methods, marked approved, stored through the repository, and finally reported to the partner
 * service registered for its partner group. Exceptions raised inside the try block become error
 * results built by the inherited Retorno helper instead of propagating.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class DevolverValorService : BaseMotorDePontoService, IDevolverValorService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IEnumerable<IParceiroService> _parceiroServices;
        public DevolverValorService(IMotorDePontoRepository motorDePontoRepository
            , IEnumerable<IParceiroService> parceiroServices
            )
        {
            _motorDePontoRepository = motorDePontoRepository;
            _parceiroServices = parceiroServices;
        }

        public MotorDePontoResultPostgreSql Devolver(MotorDePontoViewModel obj)
        {
            obj.Type = SettingsEnum.TipoPontucacao.DevolverValor;
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var entidadeObj = new MotorDePontoPostgreSql();
            // Conversion runs before the try block, so an exception from
            // ConverterViewModelParaEntidade reaches the caller instead of becoming an error
            // result.
            entidadeObj.ConverterViewModelParaEntidade(obj);

            try
            {
                #region Validações
                MotorDePontoPostgreSqlValidation.ValidarParaPontuar(entidadeObj);
                entidadeObj.PreencherCupom(entidadeObj);
                entidadeObj.PreencherListarLocalVenda(entidadeObj);
                entidadeObj.PreencherListarParceiro(entidadeObj);
                entidadeObj.PreencherListarTipoMoeda(entidadeObj);


                #endregion
                entidadeObj.Ativo = true;
                entidadeObj.Aprovado = true;
                entidadeObj.Status = SettingsEnum.StatusPontuacao.Aprovado;
                entidadeObj.Tipo = obj.Type;
                // The return key is filled only after Tipo and the approval fields are set, and
                // ValidacaoFinal then checks the result, so reordering these lines changes what
                // both calls see.
                entidadeObj.PreencherChaveDevolucao(entidadeObj);


                MotorDePontoPostgreSqlValidation.ValidacaoFinal(entidadeObj);

                // The record is stored before the partner is notified, so if the partner call
                // throws, the entity is already added and the caller still gets an error result.
                _motorDePontoRepository.Adicionar(entidadeObj);

                // The partner is chosen by matching Parceiro against PartnerGroupId. With no match
                // the null-conditional operator skips the notification, and with several matches
                // only the first in the injected sequence is called. The credit carries the stored
                // key, store, type, points and document with a zero conversion percentage.
                _parceiroServices.FirstOrDefault(x => x.Parceiro == obj.PartnerGroupId)
                    ?.Adicionar(new CreditoParceiroViewModel()
                    {
                        Key = entidadeObj.Chave,
                        StoreId = entidadeObj.MembroPaiId,
                        Type = entidadeObj.Tipo,
                        Points = entidadeObj.Pontos,
                        Document = entidadeObj.Documento,
                        AccountManager = entidadeObj.ResponsavelCadastro,
                        ConversionPercent = decimal.Zero
                    });
                return RetornoFinal(entidadeObj);
            }
            catch (PostgresException ex)
            {
                // Both handlers build the same failure result with zero value and the error flag
                // set; only Postgres errors are translated with the localizers.
                return Retorno(decimal.Zero, (int)entidadeObj.TipoMoeda,
                    entidadeObj.MembroPaiId, entidadeObj.Documento, true, null,
                   UtilsService.ToException(ex, _localizers), null, null, entidadeObj.ComRetorno);
            }
            catch (Exception ex)
            {
                return Retorno(decimal.Zero, (int)entidadeObj.TipoMoeda,
                    entidadeObj.MembroPaiId, entidadeObj.Documento, true, null,
                   UtilsService.ToException(ex), null, null, entidadeObj.ComRetorno);
            }
        }
    }

}
