/*
 * Records a store's gamification entries, such as photos, testimonials, NPS answers, indications,
 * awards and coupons, and manages their scoring and approval. Adicionar loads the store's Site
 * rule, builds the entity, runs validation and fill steps in a fixed order and stores it. Pontuar
 * and Aprovar load an entry by Id, change a few fields and persist them through dedicated
 * repository calls. The listing methods turn the view model into an entity or a GamificacaoFiltro
 * for the repository. ListarPor and ListarParaRelatorio reject a missing store id or a None type.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;
using TipoPontucacao = LordaVio.Shared.Packages.Common.Enums.SettingsEnum.TipoPontucacao;

namespace LordaVio.Shared.Domain.Application
{
    public class GamificacaoService : BaseService, IGamificacaoService
    {
        private readonly IGamificacaoRepository _gamificacaoRepository;
        private readonly IRegrasService _regrasService;
        public GamificacaoService(IGamificacaoRepository gamificacaoRepository, IRegrasService regrasService) : base()
        {
            _gamificacaoRepository = gamificacaoRepository;
            _regrasService = regrasService;
        }

        /// <summary>
        /// Copies dates and the change author from the view model instead of setting them, and runs
        /// only key filling and the general validation, with no rule check or points.
        /// </summary>
        [Obsolete("Apagar após migração")]
        public void Migrar(GamificacaoViewModel obj)
        {
            var entity = new GamificacaoPostgreSql
            {
                Id = Guid.NewGuid(),
                MembroPaiId = obj.StoreId,
                DataAlteracao = obj.DataChange,
                DataCadastro = obj.DateRegister,
                ResponsavelAlteracao = obj.ResponsibleForChange,
                Ativo = true,
                GrupoParceiroId = obj.PartnerGroupId,
                Tipo = obj.Type,
                Depoimento = obj.Testimonial,
                Imagem = obj.Image,
                Cupom = obj.Coupon.ToLowerCase(),
                Documento = obj.Document.ToReplaceCpfCnpj(),
                Pontuado = false,
                Aprovado = obj.Approved,
                ResponsavelCadastro = obj.AccountManager
            };
            entity.PreencherChave(entity);
            GamificacaoPostegreSqlValidation.Validar(entity);
            _gamificacaoRepository.Adicionar(entity);
        }

        /// <summary>
        /// Builds an entry whose document is normalized by ToReplaceCpfCnpj and whose coupon is
        /// stored lowercased, so later lookups compare against those forms.
        /// </summary>
        public void Adicionar(GamificacaoViewModel obj)
        {
            try
            {
                // The rule is always read for the Site app of the given store and drives the rule,
                // points and coupon validations below.
                var rule = _regrasService.Obter(new RegraViewModel
                {
                    StoreId = obj.StoreId,
                    App = SettingsEnum.App.Site
                });

                var entity = new GamificacaoPostgreSql
                {
                    Id = Guid.NewGuid(),
                    MembroPaiId = obj.StoreId,
                    Ativo = true,
                    Tipo = obj.Type,
                    Depoimento = obj.Testimonial,
                    Imagem = obj.Image,
                    Cupom = obj.Coupon.ToLowerCase(),
                    Documento = obj.Document.ToReplaceCpfCnpj(),
                    Pontuado = false,
                    Aprovado = obj.Approved,
                    GrupoParceiroId = obj.PartnerGroupId,
                    Pontos = obj.Points,
                    ResponsavelCadastro = obj.AccountManager,
                    Language = obj.Language
                };
                // ObterTipo runs while these arguments are evaluated, and for a photo it sets
                // obj.Approved to true as a side effect, before points are filled.
                GamificacaoPostegreSqlValidation.ValidarRegra(entity, ObterTipo(obj), rule);
                entity.PreencherPontos(obj, rule);
                // Re-copies Approved because the initializer read obj.Approved before ObterTipo
                // changed it; without this, a photo entry would be stored with its original flag.
                entity.Aprovado = obj.Approved;
                GamificacaoPostegreSqlValidation.ValidarTipo(entity);
                GamificacaoPostegreSqlValidation.ValidarCupom(entity, _gamificacaoRepository, rule);
                entity.PreencherImagem(obj, _cdnsClient);
                // The key is filled after images and points, and the full validation runs last on
                // the finished entity.
                entity.PreencherChave(entity);

                GamificacaoPostegreSqlValidation.Validar(entity);
                _gamificacaoRepository.Adicionar(entity);
            }
            catch (Exception er)
            {
                // A database message containing "duplicate key" is replaced by the localized
                // "already registered" text; with no Language the new exception has a null
                // message, so .NET supplies its default text.
                if (er.Message.Contains("duplicate key"))
                {
                    throw new Exception(obj.Language?.JaCadastrado());
                }
                // Other errors are rethrown as a plain Exception carrying only the original
                // message.
                throw new Exception(er.Message);
            }
        }

        /// <summary>
        /// Changes only the scored flag, the change date and the change author, and persists them
        /// through the repository's Pontuar rather than a general update.
        /// </summary>
        public void Pontuar(GamificacaoViewModel obj)
        {
            var entity = _gamificacaoRepository.ObterPorId(new GamificacaoPostgreSql
            {
                Id = obj.Id
            });

            if (entity == null)
            {
                // An unknown Id raises the localized "no game" message, or the default exception
                // text when Language is null.
                throw new Exception(obj.Language?.NenhumJogo());
            }

            entity.Pontuado = obj.Punctuated;
            entity.DataAlteracao = Util.DataHoraBrasilia;
            entity.ResponsavelAlteracao = obj.AccountManager;
            _gamificacaoRepository.Pontuar(entity);
        }

        /// <summary>
        /// Sets points and the approval flag from the request together with the change stamp, then
        /// saves through the repository's Aprovar.
        /// </summary>
        public void Aprovar(GamificacaoViewModel obj)
        {
            var entity = _gamificacaoRepository.ObterPorId(new GamificacaoPostgreSql
            {
                Id = obj.Id
            });

            if (entity == null)
            {
                throw new Exception(obj.Language?.NenhumJogo());
            }

            entity.Pontos = obj.Points;
            entity.Aprovado = obj.Approved;
            entity.DataAlteracao = Util.DataHoraBrasilia;
            entity.ResponsavelAlteracao = obj.AccountManager;
            _gamificacaoRepository.Aprovar(entity);
        }

        public IEnumerable<GamificacaoPostgreSql> Listar(GamificacaoViewModel obj)
        {
            return _gamificacaoRepository.Listar(new GamificacaoPostgreSql
            {
                MembroPaiId = obj.StoreId
            });
        }

        /// <summary>
        /// Filters by store, scored flag and approved flag taken as given from the view model.
        /// </summary>
        public IEnumerable<GamificacaoPostgreSql> ListarParaPontuar(GamificacaoViewModel obj)
        {
            return _gamificacaoRepository.ListarParaPontuar(new GamificacaoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Pontuado = obj.Punctuated,
                Aprovado = obj.Approved
            });
        }

        /// <summary>
        /// Maps the gamification type to a scoring type, with Sistema for any type not listed. The
        /// checks are separate ifs, but each compares against a different value, so at most one
        /// matches. For example, Photo gives Foto and also marks the request as approved.
        /// </summary>
        private SettingsEnum.TipoPontucacao ObterTipo(GamificacaoViewModel obj)
        {
            var type = TipoPontucacao.Sistema;
            if (obj.Type == SettingsEnum.TipoGamificacao.Photo)
            {
                obj.Approved = true;
                type = TipoPontucacao.Foto;
            }
            if (obj.Type == SettingsEnum.TipoGamificacao.Testimony)
            {
                type = TipoPontucacao.Depoimento;
            }
            if (obj.Type == SettingsEnum.TipoGamificacao.NPS)
            {
                type = TipoPontucacao.Nps;
            }
            if (obj.Type == SettingsEnum.TipoGamificacao.Indication)
            {
                type = TipoPontucacao.Indicacao;
            }
            if (obj.Type == SettingsEnum.TipoGamificacao.Award)
            {
                type = TipoPontucacao.Premio;
            }
            if (obj.Type == SettingsEnum.TipoGamificacao.Coupon)
            {
                type = TipoPontucacao.Cupom;
            }
            return type;
        }

        /// <summary>
        /// Looks up a single entry by store and the normalized document.
        /// </summary>
        public GamificacaoPostgreSql Obter(GamificacaoViewModel obj)
        {
            return _gamificacaoRepository.Obter(new GamificacaoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document.ToReplaceCpfCnpj()
            });
        }

        /// <summary>
        /// Builds the filter before validating it, then runs the page query and the count query
        /// with that same filter. The Resultado combines the rows, the total and the request's
        /// limit and offset, e.g. limit 20 and offset 40 for the third page of 20.
        /// </summary>
        public Resultado ListarPor(GamificacaoViewModel obj)
        {
            var filter = new GamificacaoFiltro
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document.ToReplaceCpfCnpj(),
                Pontuado = obj.Punctuated,
                Limit = obj.Limit,
                Offset = obj.Offset,
                Tipo = obj.Type,
                Cupom = obj.Coupon,
                DataInicial = obj.InicialDate,
                DataFinal = obj.FinalDate,
                FiltrarDia = obj.FilterByDay,
                FiltrarPeriodo = obj.FilterByPeriod
            };

            // The store check returns the localized message; the type check below uses fixed
            // Portuguese text.
            if (filter.MembroPaiId == default)
            {
                throw new Exception(obj.Language?.InformeLojaId());
            }

            if (filter.Tipo == SettingsEnum.TipoGamificacao.None)
            {
                throw new Exception("Informe o tipo da gamificação");
            }

            var dt = _gamificacaoRepository.ListarPor(filter);
            var count = _gamificacaoRepository.ObterTotalPor(filter);
            return new Resultado(dt, count.TotalRegistros, obj.Limit, obj.Offset);
        }

        /// <summary>
        /// Pages entries of one type for one store, for report exports; the offset and limit pass
        /// straight into the filter and both checks use fixed messages.
        /// </summary>
        public IEnumerable<GamificacaoPostgreSql> ListarParaRelatorio(Guid membroPaiId, SettingsEnum.TipoGamificacao tipo, long offset, long limit)
        {
            var filter = new GamificacaoFiltro
            {
                MembroPaiId = membroPaiId,
                Tipo = tipo,
                Offset = offset,
                Limit = limit
            };

            if (filter.MembroPaiId == default)
            {
                throw new Exception("Informe o id da loja");
            }

            if (filter.Tipo == SettingsEnum.TipoGamificacao.None)
            {
                throw new Exception("Informe o tipo da gamificação");
            }

            return _gamificacaoRepository.ListarParaRelatorio(filter);
        }
    }
}
