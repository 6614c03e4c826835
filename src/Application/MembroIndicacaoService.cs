/*
 * Records customer referrals for a store and reads them back. Adicionar checks that the store's
 * referral rule is active and obtains or creates the referrer's coupon through
 * IMembroIndicacaoCupomService. It then stores the referral and returns a message, a tracking URL
 * built from the integration's domain, and the coupon. Pontuar and EnviarComunicado build update
 * entities from a referral Id. The listing methods pass filters built from the view model to the
 * repository, and ListarPor also returns a total for paging.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using System;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Application
{
    public class MembroIndicacaoService : IMembroIndicacaoService
    {
        private readonly IMembroIndicacaoRepository _membroIndicacaoRepository;
        private readonly IMembroIndicacaoCupomService _membroIndicacaoCupomService;
        private readonly ILojaIndicacaoService _lojaIndicacaoService;
        private readonly IIntegracaoService _integracaoService;
        
        public MembroIndicacaoService(IMembroIndicacaoRepository membroIndicacaoRepository,
            IIntegracaoService integracaoService,
            IMembroIndicacaoCupomService membroIndicacaoCupomService,
            ILojaIndicacaoService lojaIndicacaoService)
        {
            _membroIndicacaoRepository = membroIndicacaoRepository;
            _lojaIndicacaoService = lojaIndicacaoService;
            _integracaoService = integracaoService;
            _membroIndicacaoCupomService = membroIndicacaoCupomService;
        }

        /// <summary>
        /// Builds an update entity from the referral Id, the scored flag and the order id. The
        /// account manager is recorded as both creator and changer, and the change time comes from
        /// Util.DataHoraBrasilia.
        /// </summary>
        public void Pontuar(MembroIndicacaoViewModel obj)
        {
            var entity = new MembroIndicacaoPostgreSql
            {
                Id = obj.Id,
                Pontuado = obj.Punctuated,
                PedidoId = obj.OrderId,
                ResponsavelCadastro = obj.AccountManager,
                ResponsavelAlteracao = obj.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia,
            };

            entity.PreencherChavePontuacao(entity);

            _membroIndicacaoRepository.Pontuar(entity);
        }

        /// <summary>
        /// Follows the same pattern as Pontuar for the communication-sent flag, but with no
        /// preparation call before the repository update.
        /// </summary>
        public void EnviarComunicado(MembroIndicacaoViewModel obj)
        {
            var entity = new MembroIndicacaoPostgreSql
            {
                Id = obj.Id,
                ComunicadoEnviado = obj.CommunicationSent,
                ResponsavelCadastro = obj.AccountManager,
                ResponsavelAlteracao = obj.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia,
            };

            _membroIndicacaoRepository.EnviarComunicado(entity);
        }

        public dynamic Adicionar(MembroIndicacaoViewModel obj)
        {
            try
            {
                var lojaIndicacao = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel { StoreId = obj.StoreId });

                // Throws before any coupon work when the store has no active referral rule. The
                // catch block below rethrows it with the same message.
                DisponivelParaIndicar(lojaIndicacao);

                // PartnerId.Value throws when PartnerId is null, and that also ends in the catch
                // block. The coupon service creates the referrer's coupon if it, or the store's
                // promotion, is missing.
                var dadosCupom = _membroIndicacaoCupomService.Obter(new MembroIndicacaoCupomViewModel { Document = obj.Document, StoreId = obj.StoreId, PartnerId = obj.PartnerId.Value, Language = obj.Language });

                // The null-conditional access leaves obj.Coupon null when no coupon record came
                // back.
                obj.Coupon = dadosCupom?.Cupom?.ToLowerCase();

                // The document and cellphone are normalized with ToReplaceCpfCnpj, and the email
                // and type are lower-cased, before the key filling and validation below.
                var entity = new MembroIndicacaoPostgreSql
                {
                    Documento = Util.ToReplaceCpfCnpj(obj.Document),
                    MembroPaiId = obj.StoreId,
                    Ativo = true,
                    Celular = Util.ToReplaceCpfCnpj(obj.Cellphone),
                    Cupom = obj.Coupon,
                    Email = obj.Email.ToLowerCase(),
                    Pontuado = false,
                    Mensagem = obj.Message,
                    Facebook = obj.Facebook,
                    UserAgent = obj.UserAgent,
                    Tipo = obj.Type.ToLowerCase(),
                    ResponsavelCadastro = obj.AccountManager,
                    ResponsavelAlteracao = obj.AccountManager,
                    DataAlteracao = Util.DataHoraBrasilia,
                    Language = obj.Language,
                };

                entity.PreencherChave(entity);
                entity.PreencherEnviarComunicado(entity, lojaIndicacao);

                // Both validations run after the key and communication fields are filled, so they
                // check the final entity. A failure throws before the insert.
                MembroIndicacaoPostgreSqlValidation.Validar(entity);
                MembroIndicacaoPostgreSqlValidation.ValidarTipo(entity);

                _membroIndicacaoRepository.Adicionar(entity);

                var integracao = _integracaoService.Obter(new IntegracaoViewModel { StoreId = obj.StoreId, GroupPartnerId = obj.PartnerId.Value });

                // For a domain D and coupon "abc12", UrlReferral is
                // "D?utm_campaign=fid-ind-abc12&utm_source=fid-ind-abc12". The integration is read
                // after the insert, so a failure at this point leaves the referral already stored.
                return new
                {
                    message = obj.Language == null ? null : Shared.Packages.ResourceManager.RManagerLang.IndicadoSucesso(obj.Language),
                    UrlReferral = $"{integracao.Dominio}?utm_campaign=fid-ind-{obj.Coupon}&utm_source=fid-ind-{obj.Coupon}",
                    coupon= obj.Coupon
                };
            }
            catch (Exception ex)
            {
                // A unique-key violation is recognized by the "duplicate key" text in the message
                // and turned into the localized duplicate-referral message. Any other failure is
                // rethrown as a plain Exception that carries only the original message.
                if (ex.Message.Contains("duplicate key"))
                {
                    throw new Exception(obj.Language == null ? null : Shared.Packages.ResourceManager.RManagerLang.IndicadoDuplicada(obj.Language));
                }
                throw new Exception(ex.Message);
            }
        }

        public IEnumerable<MembroIndicacaoPostgreSql> Listar(MembroIndicacaoViewModel obj)
        {
            return _membroIndicacaoRepository.Listar(new MembroIndicacaoPostgreSql
            {
                Documento = Util.ToReplaceCpfCnpj(obj.Document),
                MembroPaiId = obj.StoreId
            });
        }

        /// <summary>
        /// The coupon is lower-cased to match the form Adicionar writes to the referral.
        /// </summary>
        public IEnumerable<MembroIndicacaoPostgreSql> ListarParaPontuar(MembroIndicacaoViewModel obj)
        {
            return _membroIndicacaoRepository.ListarParaPontuar(new MembroIndicacaoPostgreSql
            {
                Documento = Util.ToReplaceCpfCnpj(obj.Document),
                MembroPaiId = obj.StoreId,
                Cupom = obj.Coupon.ToLowerCase(),
                Pontuado = obj.Punctuated,
                Ativo = obj.Active,
                Limit = obj.Limit,
                Offset = obj.Offset
            });
        }

        public Resultado ListarPor(MembroIndicacaoFiltro obj)
        {
            // A store id is required, and Guid.Empty throws the localized missing-store message.
            if (obj.MembroPaiId == default(Guid))
            {
                throw new Exception(Shared.Packages.ResourceManager.RManagerLang.InformeLojaId(obj.Language));
            }
            
            var filtro = new MembroIndicacaoFiltro
            {
                Documento = Util.ToReplaceCpfCnpj(obj.Documento),
                MembroPaiId = obj.MembroPaiId,
                Cupom = obj.Cupom,
                Tipo = obj.Tipo,
                DataFinal = obj.DataFinal,
                DataInicial = obj.DataInicial,
                FiltrarDia = obj.FiltrarDia,
                FiltrarPeriodo = obj.FiltrarPeriodo,
		        Limit = obj.Limit,
                Offset = obj.Offset
            };

            // The same filter feeds both the page query and the count query, so the total covers
            // exactly the rows the filters select. Resultado combines the two with the caller's
            // limit and offset.
            var lista = _membroIndicacaoRepository.ListarPor(filtro);
            var count = _membroIndicacaoRepository.ObterTotalPor(filtro).TotalRegistros;
            return new Resultado(lista, count, obj.Limit, obj.Offset);
        }

        public IEnumerable<MembroIndicacaoPostgreSql> ListarComunicacoesParaEnvio(MembroIndicacaoViewModel obj)
        {
            return _membroIndicacaoRepository.ListarComunicacoesParaEnvio(new MembroIndicacaoPostgreSql
            {
                ComunicadoEnviado = obj.CommunicationSent,
                Tipo = obj.Type,
                MembroPaiId = obj.StoreId
            });
        }

        private void DisponivelParaIndicar(LojaIndicacaoPostgreSql obj)
        {
            if (obj == null || !obj.Ativo)
            {
                // obj?.Language keeps a null store from throwing here, so in that case the
                // rule-not-configured message is built with a null language.
                throw new Exception(Shared.Packages.ResourceManager.RManagerLang.RegraIndicacaoNaoConfig(obj?.Language));
            }
        }
    }
}
