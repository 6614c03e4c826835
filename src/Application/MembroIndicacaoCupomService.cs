/*
 * Manages referral coupons per store and customer document: it looks them up, lists them and
 * creates new ones that are also registered with a partner coupon service. Adicionar generates the
 * code with PreencherCupom, saves the record, calls AdicionarNoParceiro, then saves it again as
 * active. Obter returns the stored coupon for a document, first creating one through Adicionar
 * when either the coupon row or the store's referral promotion is missing. AdicionarNoParceiro
 * needs an active referral rule for the store and an active integration for the partner, and hands
 * the coupon to the IParceiroService whose Parceiro matches the PartnerId.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using System;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Linq;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class MembroIndicacaoCupomService : IMembroIndicacaoCupomService
    {
        private readonly ILojaIndicacaoService _lojaIndicacaoService;
        private readonly IIntegracaoService _integracaoService;
        private readonly IPromocaoVtexService _promocaoVtexService;
        private readonly IMembroIndicacaoCupomRepository _membroIndicacaoCupomRepository;
        /// <summary>
        /// All registered partner services are injected, and AdicionarNoParceiro picks the first
        /// one whose Parceiro equals the request's PartnerId.
        /// </summary>
        private readonly IEnumerable<IParceiroService> _cupomParceiroService;

        public MembroIndicacaoCupomService(
            IMembroIndicacaoCupomRepository membroIndicacaoCupomRepository,
            IIntegracaoService integracaoService,
            IEnumerable<IParceiroService> cupomParceiroService,
            ILojaIndicacaoService lojaIndicacaoService,
            IPromocaoVtexService promocaoVtexService)
        {
            _membroIndicacaoCupomRepository = membroIndicacaoCupomRepository;
            _cupomParceiroService = cupomParceiroService;
            _lojaIndicacaoService = lojaIndicacaoService;
            _integracaoService = integracaoService;
            _promocaoVtexService = promocaoVtexService;
        }

        public MembroIndicacaoCupomPostgreSql ObterPor(MembroIndicacaoCupomViewModel obj)
        {
            return _membroIndicacaoCupomRepository.ObterPor(new MembroIndicacaoCupomPostgreSql
            {
                Ativo = obj.Active,
                MembroPaiId = obj.StoreId,
                Cupom = obj.Coupon
            });
        }

        /// <summary>
        /// ListarTodos and Listar build the same filter from the active flag, store, document and
        /// paging values. They differ only in which repository query runs.
        /// </summary>
        public IEnumerable<MembroIndicacaoCupomPostgreSql> ListarTodos(MembroIndicacaoCupomViewModel obj)
        {
            return _membroIndicacaoCupomRepository.ListarTodos(new MembroIndicacaoCupomPostgreSql
            {
                Ativo = obj.Active,
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
                Limit = obj.Limit,
                Offset = obj.Offset
            });
        }

        public IEnumerable<MembroIndicacaoCupomPostgreSql> Listar(MembroIndicacaoCupomViewModel obj)
        {
            return _membroIndicacaoCupomRepository.Listar(new MembroIndicacaoCupomPostgreSql
            {
                Ativo = obj.Active,
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
                Limit = obj.Limit,
                Offset = obj.Offset
            });
        }

        public void Adicionar(MembroIndicacaoCupomViewModel obj)
        {
            // A PartnerId of Guid.Empty is rejected up front because the partner lookup depends on
            // it. The exception message is the localized text for obj.Language, or null when no
            // language is given.
            if(obj.PartnerId == default(Guid))
            {
                throw new Exception(obj.Language == null ? null : Shared.Packages.ResourceManager.RManagerLang.InformeParceiroId(obj.Language));
            }

            // The document is normalized with ToReplaceCpfCnpj so that later lookups by document
            // match the stored form.
            var entity = new MembroIndicacaoCupomPostgreSql
            {
                Ativo = obj.Active,
                Cupom = obj.Coupon,
                ResponsavelCadastro = obj.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager,
                UserAgent = obj.UserAgent,
                ParceiroId = obj.PartnerId,
                Documento = Util.ToReplaceCpfCnpj(obj.Document),
                MembroPaiId = obj.StoreId,
                Language = obj.Language,
            };

            entity.PreencherCupom(entity);

            MembroIndicacaoCupomPostgreSqlValidation.Validar(entity);

            _membroIndicacaoCupomRepository.Adicionar(entity);

            // obj.Coupon is overwritten with the code held by the entity after PreencherCupom, so
            // the partner receives the same code that was saved.
            obj.Coupon = entity.Cupom;

            // If this throws, the method stops here and the second save, which sets Ativo to true,
            // never happens, so the record keeps the Ativo value it was first saved with.
            AdicionarNoParceiro(obj);

            // The entity is marked active and passed to the repository again only after the
            // partner registration has returned.
            entity.Ativo = true;

            _membroIndicacaoCupomRepository.Adicionar(entity);
        }

        public MembroIndicacaoCupomPostgreSql Obter(MembroIndicacaoCupomViewModel obj)
        {
            var filtro = new MembroIndicacaoCupomPostgreSql
            {
                Documento = Util.ToReplaceCpfCnpj(obj.Document),
                MembroPaiId = obj.StoreId
            };

            var entity = _membroIndicacaoCupomRepository.Obter(filtro);

            var lojaIndicacao = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel { StoreId = obj.StoreId });

            // The store's coupon type picks the promotion id. For TipoCupom.ValorFixo and store id
            // S the id is "ind-fid-cli-fixed-S", and for any other type it is
            // "ind-fid-cli-percent-S".
            var tipoCupom = lojaIndicacao.Resultado.TipoCupom == TipoCupom.ValorFixo ? "fixed" : "percent";

            var promocao = _promocaoVtexService.ObterPorPromocao(new PromocaoVtexPostgreSql
            {
                PromocaoId = $"ind-fid-cli-{tipoCupom}-{obj.StoreId}",
                MembroPaiId = obj.StoreId,
                Ativo = true
            });

            // If either the coupon row or the promotion is missing, a new coupon is created. A
            // fresh code is generated on the filter entity and passed through Adicionar with
            // Active false, which saves it, registers it with the partner and then saves it as
            // active.
            if (entity == null || promocao == null)
            {
                filtro.PreencherCupom(filtro);

                var cupom = new MembroIndicacaoCupomViewModel
                {
                    AccountManager = obj.Document,
                    Document = filtro.Documento,
                    StoreId = obj.StoreId,
                    Active = false,
                    Coupon = filtro.Cupom.ToLowerCase(),
                    ResponsibleForChange = obj.AccountManager,
                    PartnerId = obj.PartnerId,
                    UserAgent = obj.UserAgent,
                    Language = obj.Language,
                };

                Adicionar(cupom);

                // The row is read again by normalized document and store, so the caller gets the
                // record as stored rather than the view model.
                entity = _membroIndicacaoCupomRepository.Obter(new MembroIndicacaoCupomPostgreSql { Documento = filtro.Documento, MembroPaiId = obj.StoreId });
            }

            return entity;
        }

        private void AdicionarNoParceiro(MembroIndicacaoCupomViewModel obj)
        {
            var lojaIndicacao = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel { StoreId = obj.StoreId });
            // Registration needs an active referral rule for the store and an active integration
            // for the store and partner. If either is missing, it throws with the localized
            // message, or with a null message when there is no language.
            if (lojaIndicacao == null || !lojaIndicacao.Ativo)
            {
                throw new Exception(obj.Language == null ? null : Shared.Packages.ResourceManager.RManagerLang.RegraIndicacaoNaoConfig(obj.Language));
            }

            var integracao = _integracaoService.Obter(new IntegracaoViewModel { StoreId = obj.StoreId, GroupPartnerId = obj.PartnerId });
            if (integracao == null || !integracao.Ativo)
            {
                throw new Exception(obj.Language == null ? null : Shared.Packages.ResourceManager.RManagerLang.IntegracaoNaoConfigParceiro(obj.Language));
            }

            var parceiroCupom = _cupomParceiroService.FirstOrDefault(x => x.Parceiro == obj.PartnerId);
            // The code is sent lower-cased, with a Portuguese and an English description, together
            // with the store and integration objects loaded above.
            parceiroCupom.Adicionar(new CupomParceiroViewModel
            {
                Coupon = obj.Coupon.ToLowerCase(),
                Description = "Indique e Ganhe",
                DescriptionUsa = "Refer and Earn",
                Document = obj.Document,
                StoreId = obj.StoreId,
                Store = lojaIndicacao,
                Integration = integracao,
                Language = obj.Language,
            });
        }
    }
}
