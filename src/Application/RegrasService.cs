/*
 * Reads and updates a store's loyalty-rules record through IRegrasRepository. Obter loads the
 * record for a store and app and fills blank plan, limits and menu settings from environment
 * variables. Unless the request is a redemption, it also adds a plan code taken from the store's
 * financial data. AdicionarConfiguracaoBase and each Atualizar method follow the same order: call
 * Obter, build a default record if it returned null, apply one section of the request, call
 * PreencherConfiguracao, stamp the change time and responsible account, validate, then pass the
 * whole record to the repository's Adicionar. AtualizarCustomizar also uploads images through
 * _cdnsClient before merging.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Maps RegraViewModel requests onto RegrasPostgreSql records. It keeps no state between calls
    /// beyond its injected dependencies, so each write works on a freshly loaded record.
    /// </summary>
    public class RegrasService : BaseService, IRegrasService
    {
        /// <summary>
        /// Loads and stores the rules record. Every write path ends in its Adicionar with the full
        /// record, not just the section that changed.
        /// </summary>
        private readonly IRegrasRepository _regrasRepository;
        /// <summary>
        /// Used only by Obter, to read the store's financial data and derive the plan code when the
        /// request is not a redemption.
        /// </summary>
        private readonly ILojaDadosFinanceiroService _lojaDadosFinanceiroService;

        public RegrasService(
            IRegrasRepository regrasRepository,
            ILojaDadosFinanceiroService lojaDadosFinanceiroService
        )
        {
            _regrasRepository = regrasRepository;
            _lojaDadosFinanceiroService = lojaDadosFinanceiroService;
        }

        /// <summary>
        /// Returns a page of rules records. Only the column list, Offset and Limit reach the
        /// repository, with no store filter, and each returned record is run through
        /// PreencherResultado before it is handed back.
        /// </summary>
        public IEnumerable<RegrasPostgreSql> Listar(RegraViewModel obj)
        {
            // The default of all columns is written back into the caller's view model, so
            // obj.Fields is "*" after the call whenever Util.IsNull reported it unset.
            obj.Fields = Util.IsNull(obj.Fields) ? "*" : obj.Fields;

            var result = _regrasRepository.Listar(new RegrasPostgreSql
            {
                Campos = obj.Fields,
                Offset = obj.Offset,
                Limit = obj.Limit
            });

            // PreencherResultado receives the record itself as its argument. The loop mutates the
            // items in place, so the changes stay visible to the caller only if the repository
            // returns a materialized collection rather than a deferred query.
            foreach (var x in result)
                x.PreencherResultado(x);

            return result;
        }

        /// <summary>
        /// Loads the single record that matches StoreId (as MembroPaiId) and App, then fills in
        /// defaults. The write methods use its result to choose between editing the stored record
        /// and building a new one.
        /// </summary>
        public RegrasPostgreSql Obter(RegraViewModel obj)
        {

            // As in Listar, the default is written back into obj, and the write methods pass that
            // same obj on afterwards.
            obj.Fields = Util.IsNull(obj.Fields) ? "*" : obj.Fields;

            RegrasPostgreSql result = _regrasRepository.Obter(new RegrasPostgreSql
            {
                MembroPaiId = obj.StoreId,
                App = obj.App,
                Campos = obj.Fields
            });

            // The null-conditional call runs before the check below and simply skips
            // PreencherResultado when nothing was loaded.
            result?.PreencherResultado(result);

            // When Util.IsNull reports no record, the method returns here, before any default
            // below is applied. The write methods rely on this to detect a missing record and
            // build their own.
            if (Util.IsNull(result))
            {
                return result;
            }
            // The environment fallbacks apply only when the loaded record already has a
            // Regras.Config. A record without one gets an empty Config further down, with no plan,
            // limits or menu filled in from the environment.
            if (!Util.IsNull(result) && !Util.IsNull(result.Regras) && !Util.IsNull(result.Regras.Config))
            {
                // Plano is resolved first because the other two lookups build their keys from it.
                // Example: if the stored Plano, Limites and Menu are blank and plano_default holds
                // basic, then Limites comes from limit_basic and Menu from menu_basic. A stored
                // Plano of pro would use limit_pro and menu_pro instead.
                var plano = !string.IsNullOrWhiteSpace(result?.Regras?.Config?.Plano) ? result?.Regras?.Config?.Plano : RManager.GetEnvironmentVariable("plano_default");
                result.Regras.Config.Plano = plano;
                // A non-blank stored value always wins over the environment. Once AtualizarPlano
                // saves Limites, later changes to the limit_ variable no longer reach this record.
                var limites = !string.IsNullOrWhiteSpace(result?.Regras?.Config?.Limites) ? result?.Regras?.Config?.Limites : RManager.GetEnvironmentVariable("limit_" + plano);
                result.Regras.Config.Limites = limites;
                var menu = !string.IsNullOrWhiteSpace(result?.Regras?.Config?.Menu) ? result?.Regras?.Config?.Menu : RManager.GetEnvironmentVariable("menu_" + plano);
                result.Regras.Config.Menu = menu;
            }
            // Builds an empty, active record for the store when nothing was loaded. App is fixed
            // to FidelizaAi here rather than taken from obj.App.
            result = result ?? new RegrasPostgreSql
            {
                App = SettingsEnum.App.FidelizaAi,
                Ativo = true,
                MembroPaiId = obj.StoreId,
                Regras = new RegrasFidelidadePostgreSql
                {
                    Config = new RegrasConfigFidelidadePostgreSql()
                }
            };

            // Together with the next assignment, this makes Regras and Regras.Config non-null for
            // the rest of the method. The CodigoPlano write below and callers that set Config
            // fields then never dereference a missing Regras or Config.
            result.Regras = result.Regras ?? new RegrasFidelidadePostgreSql
            {
                Config = new RegrasConfigFidelidadePostgreSql()
            };
            result.Regras.Config = result.Regras.Config ?? new RegrasConfigFidelidadePostgreSql();

            // Redemption requests skip the financial lookup entirely, so CodigoPlano keeps
            // whatever the stored record held.
            if (!obj.Resgate)
            {
                // Only StoreId is passed to the financial lookup; App plays no part in choosing
                // the plan code.
                var financeiro = _lojaDadosFinanceiroService.Obter(new LojaDadosFinanceiroViewModel
                {
                    StoreId = obj.StoreId
                });

                financeiro = financeiro ?? new LojaDadosFinanceiroPostgreSql();

                // The plan code is the financial record's PlanoId only when that record is active.
                // Example: PlanoId 42 with Ativo false gives "", and the same record with Ativo
                // true gives 42.
                result.Regras.Config.CodigoPlano = Util.IsNull(financeiro) || !financeiro.Ativo ? "" : financeiro?.PlanoId;
            }

            return result;
        }

        /// <summary>
        /// Applies the base scoring settings from obj.Rules: the extra-points entries, the
        /// conversion percentage, the value-based scoring ratios and the additional score type. A
        /// new record is created with every section initialised to empty lists or objects and a 1
        /// to 1 value ratio. Those scoring defaults are overwritten from the request further down,
        /// so from the new record only the empty sections carry through.
        /// </summary>
        public void AdicionarConfiguracaoBase(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)

            {
                regras = new RegrasPostgreSql
                {
                    App = obj.App,
                    ResponsavelCadastro = obj.AccountManager,
                    MembroPaiId = obj.StoreId,
                    Ativo = obj.Active,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        Campanha = new List<RegrasCampanhaFidelidadePostgreSql>(0),
                        Customizacao = new RegrasCustomizacaoFidelidadePostgreSql(),
                        Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>(0),
                        Niveis = new List<RegrasNivelFidelidadePostgreSql>(0),
                        PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>(0),
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql(),
                        ConfiguracoesAdicionais = new RegrasConfiguracoesAdicionaisFidelidadePostgreSql(),
                        PaginaExtra = new RegrasPaginaExtraFidelidadePostgreSql(),
                        PorcentagemDeConversao = 1.5M,
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorComDobro = false,
                        PontuarBaseadoEmValorComDobroValorPonto = 0,
                        PontuarBaseadoEmValorComDobroValorReal = 0
                    }
                };

                // PreencherConfiguracao runs on the fresh record here and again after the edits
                // below, so the saved configuration reflects the final Regras.
                regras.PreencherConfiguracao(regras.Regras);
            }

            // Upserts extra-points entries keyed by Tipo. Example: stored [A, B, C] and an input
            // for B updates B, then moves it, giving [A, C, B]. An input type D that is not found
            // is appended. If the request repeats a type, the later item overwrites the values the
            // earlier one set.
            foreach (var item in obj.Rules.PointsExtra)
            {
                var result = regras.Regras.PontosExtra.FirstOrDefault(x => x.Tipo == item.Type);

                if (result == null)
                {
                    regras.Regras.PontosExtra.Add(new RegrasPontosExtraFidelidadePostgreSql
                    {
                        Tipo = item.Type,
                        Ativo = item.Active,
                        Tempo = item.Time,
                        Pontos = item.Points,
                        Descricao = item.Description,
                        Title = item.Title,
                        Question = item.Question
                    });
                    continue;
                }

                // Tipo is rewritten with the same value it was matched on. The other fields take
                // whatever the request item holds, even when that is empty.
                result.Tipo = item.Type;
                result.Ativo = item.Active;
                result.Tempo = item.Time;
                result.Pontos = item.Points;
                result.Descricao = item.Description;
                result.Question = item.Question;
                result.Title = item.Title;

                // Remove followed by Add moves the updated entry to the end, so the stored order
                // reflects the order of the latest edits. Stored entries that the request does not
                // mention are kept unchanged.
                regras.Regras.PontosExtra.Remove(result);
                regras.Regras.PontosExtra.Add(result);
            }

            // These values are copied from obj.Rules without checks, so the request must carry all
            // of them, including Rules.AdditionalSettings. Whatever the request holds replaces the
            // stored value.
            regras.Regras.PorcentagemDeConversao = obj.Rules.ConversionPercent;
            regras.Regras.PontuarBaseadoEmValor = obj.Rules.ScoreBasedOnValue;
            regras.Regras.PontuarBaseadoEmValorValorReal = obj.Rules.ScoreBasedOnValueValueReal;
            regras.Regras.PontuarBaseadoEmValorValorPonto = obj.Rules.ScoreBasedOnValueValuePoint;
            regras.Regras.PontuarBaseadoEmValorComDobro = obj.Rules.ScoreBasedOnValueWithDouble;
            regras.Regras.PontuarBaseadoEmValorComDobroValorReal = obj.Rules.ScoreBasedOnValueWithDoubleValueReal;
            regras.Regras.PontuarBaseadoEmValorComDobroValorPonto = obj.Rules.ScoreBasedOnValueWithDoubleValuePoint;
            regras.Regras.ConfiguracoesAdicionais.PontuarTipo = obj.Rules.AdditionalSettings.ScoreType;
            regras.PreencherConfiguracao(regras.Regras);
            // Ativo is set to true on every save, so the obj.Active used when building a new
            // record does not reach the repository.
            regras.Ativo = true;
            // The change stamp comes from Util.DataHoraBrasilia and the request's AccountManager.
            // On existing records the creator in ResponsavelCadastro is left untouched.
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            // Validation sees the fully edited record, including the PreencherConfiguracao output,
            // just before it goes to the repository.
            RegrasPostgreSqlValidation.Validar(regras);

            // The whole record is passed to Adicionar on both the new and the existing path; no
            // separate update call is used.
            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Replaces only Regras.Config.Menu with the request's Rules.Settings.Menu. Unlike most
        /// writers here, it does not set Ativo on an existing record, while a record it creates
        /// starts active.
        /// </summary>
        public void AtualizarMenu(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)

            {
                regras = new RegrasPostgreSql
                {
                    App = obj.App,
                    ResponsavelCadastro = obj.AccountManager,
                    MembroPaiId = obj.StoreId,
                    Ativo = true,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        Campanha = new List<RegrasCampanhaFidelidadePostgreSql>(0),
                        Customizacao = new RegrasCustomizacaoFidelidadePostgreSql(),
                        Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>(0),
                        Niveis = new List<RegrasNivelFidelidadePostgreSql>(0),
                        PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>(0),
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql(),
                        ConfiguracoesAdicionais = new RegrasConfiguracoesAdicionaisFidelidadePostgreSql(),
                        PorcentagemDeConversao = 1.5M,
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorComDobro = false,
                        PontuarBaseadoEmValorComDobroValorPonto = 0,
                        PontuarBaseadoEmValorComDobroValorReal = 0
                    }
                };

                regras.PreencherConfiguracao(regras.Regras);
            }

            // Config is created if absent. Obter already does this for records it returns, so this
            // step matters for the record built just above, which is created without a Config.
            regras.Regras.Config = regras.Regras.Config ?? new RegrasConfigFidelidadePostgreSql();
            // A stored non-blank Menu stops Obter from falling back to the menu_ variable for the
            // plan, and saving a blank Menu turns that fallback back on.
            regras.Regras.Config.Menu = obj.Rules.Settings.Menu;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            // PreencherConfiguracao runs after the Config change so that it works from the updated
            // Regras.
            regras.PreencherConfiguracao(regras.Regras);
            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Sets the plan and limits from Rules.Settings, lowercased with the ToLowerCase helper, so
        /// the limit_ and menu_ keys that Obter later builds from Plano are lowercase too. Example:
        /// Plan "Gold" is stored as "gold", and a blank Menu would then be read from menu_gold.
        /// Like AtualizarMenu, it does not set Ativo on an existing record.
        /// </summary>
        public void AtualizarPlano(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)

            {
                regras = new RegrasPostgreSql
                {
                    App = obj.App,
                    ResponsavelCadastro = obj.AccountManager,
                    MembroPaiId = obj.StoreId,
                    Ativo = true,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        Campanha = new List<RegrasCampanhaFidelidadePostgreSql>(0),
                        Customizacao = new RegrasCustomizacaoFidelidadePostgreSql(),
                        Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>(0),
                        Niveis = new List<RegrasNivelFidelidadePostgreSql>(0),
                        PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>(0),
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql(),
                        ConfiguracoesAdicionais = new RegrasConfiguracoesAdicionaisFidelidadePostgreSql(),
                        PorcentagemDeConversao = 1.5M,
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorComDobro = false,
                        PontuarBaseadoEmValorComDobroValorPonto = 0,
                        PontuarBaseadoEmValorComDobroValorReal = 0
                    }
                };

                regras.PreencherConfiguracao(regras.Regras);
            }

            regras.Regras.Config = regras.Regras.Config ?? new RegrasConfigFidelidadePostgreSql();
            regras.Regras.Config.Plano = obj.Rules.Settings.Plan.ToLowerCase();
            // Limits are stored explicitly, so for this record Obter's limit_ fallback applies
            // only if they are saved blank.
            regras.Regras.Config.Limites = obj.Rules.Settings.Limits.ToLowerCase();
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            regras.PreencherConfiguracao(regras.Regras);
            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Upserts gamification entries keyed by Tipo. An updated entry moves to the end of the
        /// list, a repeated type in the request lets the last item win, and stored entries the
        /// request leaves out are kept.
        /// </summary>
        public void AtualizarGame(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                // The fallback record here is minimal: only the 1 to 1 value scoring and an empty
                // Gamificacao list. ResponsavelCadastro is the store id as text and App is fixed
                // to FidelizaAi whatever obj.App says. The later writers build the same kind of
                // record, with a different section initialised.
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>(0)
                    }
                };
            }

            foreach (var item in obj.Rules.Gamification)
            {
                var result = regras.Regras.Gamificacao.FirstOrDefault(x => x.Tipo == item.Type);

                if (result == null)
                {
                    regras.Regras.Gamificacao.Add(new RegrasGamificacaoFidelidadePostgreSql
                    {
                        Tipo = item.Type,
                        Ativo = item.Active,
                        Cupom = item.Coupon,
                        Nome = item.Name,
                        NomeUsa = item.NameUsa,
                        Pontos = item.Points,
                        Descricao = item.Description,
                        DescricaoUsa = item.DescriptionUsa
                    });
                    continue;
                }

                result.Tipo = item.Type;
                result.Ativo = item.Active;
                result.Cupom = item.Coupon;
                result.Nome = item.Name;
                result.NomeUsa = item.NameUsa;
                result.Pontos = item.Points;
                result.Descricao = item.Description;
                result.DescricaoUsa = item.DescriptionUsa;

                regras.Regras.Gamificacao.Remove(result);
                regras.Regras.Gamificacao.Add(result);
            }

            regras.PreencherConfiguracao(regras.Regras);
            // This writer, like the others below it, marks the record active on every save.
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Upserts levels keyed by Ordem rather than a type, so the order number is a level's
        /// identity. Sending Order 2 with new points rewrites level 2. A changed Order never
        /// renumbers an existing level, because it does not match and is appended as a new one.
        /// </summary>
        public void AtualizarNiveis(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        Niveis = new List<RegrasNivelFidelidadePostgreSql>(0)
                    }
                };
            }

            foreach (var item in obj.Rules.Levels)
            {
                var result = regras.Regras.Niveis.FirstOrDefault(x => x.Ordem == item.Order);

                if (result == null)
                {
                    regras.Regras.Niveis.Add(new RegrasNivelFidelidadePostgreSql
                    {
                        Ordem = item.Order,
                        Ativo = item.Active,
                        Descricao = item.Description,
                        Pontos = item.Points
                    });
                    continue;
                }

                // Ordem is rewritten with the same value it was matched on.
                result.Ordem = item.Order;
                result.Ativo = item.Active;
                result.Descricao = item.Description;
                result.Pontos = item.Points;

                // After the loop the list is ordered by edit recency, not by Ordem. Example:
                // stored levels 1, 2, 3 with level 1 edited become 2, 3, 1.
                regras.Regras.Niveis.Remove(result);
                regras.Regras.Niveis.Add(result);
            }

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Replaces the whole PontosNoCatalogo section with the five values from
        /// Rules.PointsInTheCatalog. Stored fields not listed in the initializer are not carried
        /// over. A null Rules.PointsInTheCatalog throws NullReferenceException when its members are
        /// read.
        /// </summary>
        public void AtualizarPontosNoCatalogo(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                // The fallback record initialises PontosMaisDinheiro. PontosNoCatalogo is assigned
                // right below in every case, so it does not need a default here.
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql()
                    }
                };
            }

            regras.Regras.PontosNoCatalogo = new RegrasPontosNoCatalogoFidelidadePostgreSql
            {
                Ativo = obj.Rules.PointsInTheCatalog.Active,
                CorTexto = obj.Rules.PointsInTheCatalog.TextColor,
                Texto = obj.Rules.PointsInTheCatalog.Text,
                TextoUsa = obj.Rules.PointsInTheCatalog.TextUsa,
                MostrarNoCatalogo = obj.Rules.PointsInTheCatalog.ShowInCatalog,
            };

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Replaces the points-plus-money section wholesale from Rules.PointsMoreMoney, including
        /// both language variants of each message and button text (the Usa fields) and the minimum
        /// and maximum values. Nothing from the stored section is kept.
        /// </summary>
        public void AtualizarPontosMaisDinheiro(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql()
                    }
                };
            }

            regras.Regras.PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql
            {
                Ativo = obj.Rules.PointsMoreMoney.Active,
                Cor = obj.Rules.PointsMoreMoney.Color,
                CorTexto = obj.Rules.PointsMoreMoney.TextColor,
                MensagemErro = obj.Rules.PointsMoreMoney.ErrorMessage,
                MensagemErroUsa = obj.Rules.PointsMoreMoney.ErrorMessageUsa,
                Mensagem = obj.Rules.PointsMoreMoney.Message,
                MensagemUsa = obj.Rules.PointsMoreMoney.MessageUsa,
                MensagemSucesso = obj.Rules.PointsMoreMoney.SuccessMessage,
                MensagemSucessoUsa = obj.Rules.PointsMoreMoney.SuccessMessageUsa,
                TextoBotao = obj.Rules.PointsMoreMoney.TextButton,
                TextoBotaoUsa = obj.Rules.PointsMoreMoney.TextButtonUsa,
                ValorMaximo = obj.Rules.PointsMoreMoney.MaximumValue,
                ValorMinimo = obj.Rules.PointsMoreMoney.MinimumValue,
                MostrarNoSite = obj.Rules.PointsMoreMoney.ShowOnSite,
                MostrarValorWidget = obj.Rules.PointsMoreMoney.ShowValueWidget
            };

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Merges the customization section in three steps. First, up to four images in the request
        /// are uploaded and replaced by their HTTPS URLs. Next, a new Customizacao is built from
        /// the request, keeping stored image URLs where the request now has none. Finally, the app
        /// menu is rebuilt from the request list.
        /// </summary>
        public void AtualizarCustomizar(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        Customizacao = new RegrasCustomizacaoFidelidadePostgreSql()
                    }
                };
            }

            // A non-blank image field holds content to upload. Its file name is a new GUID without
            // dashes, lowercased to 32 hex characters, so each upload gets its own name. Banner,
            // home banner and card icon go under the store's app-store/banner path.
            if (obj.Rules.Customization != null && !string.IsNullOrWhiteSpace(obj.Rules.Customization.Banner))
            {
                try
                {
                    var contentCdnsName = (Guid.NewGuid().ToString().Replace("-", "") ?? "").ToLower();

                    var cdnsResult = _cdnsClient.Post(new CdnsModels
                    {
                        Name = contentCdnsName,
                        Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "app-store/banner"),
                        Extension = obj.Rules.Customization.BannerExtension,
                        Content = obj.Rules.Customization.Banner
                    });

                    // On success the request's field is rewritten in place, from uploaded content
                    // to the CDN URL, and the merge below stores that URL.
                    obj.Rules.Customization.Banner = cdnsResult.Https;
                }
                catch (Exception exc)
                {
                    // A failed upload is only written to the console. Setting the field to null
                    // makes the merge below keep the previously stored image instead of storing
                    // the raw content.
                    Console.WriteLine(exc.Message);
                    obj.Rules.Customization.Banner = null;
                }
            }

            // Same upload-and-replace step for the home banner. Each image has its own try block,
            // so one failed upload does not stop the others.
            if (obj.Rules.Customization != null && !string.IsNullOrWhiteSpace(obj.Rules.Customization.HomeBanner))
            {
                try
                {
                    var contentCdnsName = (Guid.NewGuid().ToString().Replace("-", "") ?? "").ToLower();

                    var cdnsResult = _cdnsClient.Post(new CdnsModels
                    {
                        Name = contentCdnsName,
                        Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "app-store/banner"),
                        Extension = obj.Rules.Customization.HomeBannerExtension,
                        Content = obj.Rules.Customization.HomeBanner
                    });

                    obj.Rules.Customization.HomeBanner = cdnsResult.Https;
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.Message);
                    obj.Rules.Customization.HomeBanner = null;
                }
            }
            // Same step for the card icon, which also uses the banner path.
            if (obj.Rules.Customization != null && !string.IsNullOrWhiteSpace(obj.Rules.Customization.CardIcon))
            {
                try
                {
                    var contentCdnsName = (Guid.NewGuid().ToString().Replace("-", "") ?? "").ToLower();

                    var cdnsResult = _cdnsClient.Post(new CdnsModels
                    {
                        Name = contentCdnsName,
                        Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "app-store/banner"),
                        Extension = obj.Rules.Customization.CardIconExtension,
                        Content = obj.Rules.Customization.CardIcon
                    });

                    obj.Rules.Customization.CardIcon = cdnsResult.Https;
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.Message);
                    obj.Rules.Customization.CardIcon = null;
                }
            }

            // The icon is the only image stored under app-store/icon.
            if (obj.Rules.Customization != null && !string.IsNullOrWhiteSpace(obj.Rules.Customization.Icon))
            {
                try
                {
                    var contentCdnsName = (Guid.NewGuid().ToString().Replace("-", "") ?? "").ToLower();

                    var cdnsResult = _cdnsClient.Post(new CdnsModels
                    {
                        Name = contentCdnsName,
                        Path = Settings.File.CaminhoVirtualCdn(obj.StoreId, "app-store/icon"),
                        Extension = obj.Rules.Customization.IconExtension,
                        Content = obj.Rules.Customization.Icon
                    });

                    obj.Rules.Customization.Icon = cdnsResult.Https;
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.Message);
                    obj.Rules.Customization.Icon = null;
                }
            }

            // From here on obj.Rules.Customization is read directly, so the request must include
            // it. A blank page visibility defaults to "all".
            if (string.IsNullOrWhiteSpace(obj.Rules.Customization.VisibleOnPages))
            {
                obj.Rules.Customization.VisibleOnPages = "all";
            }

            // The initializer is evaluated before the assignment, so regras.Regras.Customizacao on
            // the right still refers to the stored section. That is how Banner, Icone, BannerHome
            // and CardIcon fall back to stored URLs when the request's value is blank or its
            // upload failed. Extension fields are copied from the request either way. The home
            // texts fall back to fixed Portuguese and English welcome messages, not to stored
            // values.
            regras.Regras.Customizacao = new RegrasCustomizacaoFidelidadePostgreSql
            {
                AtivarScript = obj.Rules.Customization.EnableScript,
                Ativo = obj.Rules.Customization.Active,
                Banner = !string.IsNullOrWhiteSpace(obj.Rules.Customization.Banner) ? obj.Rules.Customization.Banner : regras.Regras.Customizacao.Banner,
                ExtensaoBanner = obj.Rules.Customization.BannerExtension,
                ClassAnimado = obj.Rules.Customization.AnimatedClass,
                ClassTextoAnimado = obj.Rules.Customization.ClassAnimatedText,
                TextoBotaoMobile = obj.Rules.Customization.TextMobileButton,
                VisivelNasPaginas = obj.Rules.Customization.VisibleOnPages,
                ConteudoAjuda = obj.Rules.Customization.ContentsHelp,
                CorBotao = obj.Rules.Customization.ColorButton,
                CorInterna = obj.Rules.Customization.InternalColor,
                CorInternaTexto = obj.Rules.Customization.InternalColorText,
                CorTexto = obj.Rules.Customization.TextColor,
                DistribuidoPor = obj.Rules.Customization.DistributedBy,
                ExtensaoIcone = obj.Rules.Customization.IconExtension,
                Icone = !string.IsNullOrWhiteSpace(obj.Rules.Customization.Icon) ? obj.Rules.Customization.Icon : regras.Regras.Customizacao.Icone,
                OcultarIcone = obj.Rules.Customization.HideIcon,
                JavaScript = obj.Rules.Customization.JavaScript,
                Menu = obj.Rules.Customization.Menu,
                NomePontos = obj.Rules.Customization.PointsName,
                NomePrograma = obj.Rules.Customization.ProgramName,
                OcultarCupom = obj.Rules.Customization.HideCoupon,
                OcultarDesktop = obj.Rules.Customization.HideDesktop,
                OcultarMobile = obj.Rules.Customization.HideMobile,
                OcultarTexto = obj.Rules.Customization.HideText,
                OcultarProduto = obj.Rules.Customization.HideProduct,
                Posicao = obj.Rules.Customization.Position,
                RemoverMarca = obj.Rules.Customization.RemoveBrand,
                Style = obj.Rules.Customization.Style,
                CashbackHome = obj.Rules.Customization.HomeCashback,
                CashbackHomeUsa = obj.Rules.Customization.HomeCashbackUsa,
                NomePontosHome = obj.Rules.Customization.HomePointsName,
                NomePontosHomeUsa = obj.Rules.Customization.HomePointsNameUsa,
                TextoCashbackHome = obj.Rules.Customization.HomeCashbackText,
                TextoCashbackHomeUsa = obj.Rules.Customization.HomeCashbackTextUsa,
                BannerHome = !string.IsNullOrWhiteSpace(obj.Rules.Customization.HomeBanner) ? obj.Rules.Customization.HomeBanner : regras.Regras.Customizacao.BannerHome,
                ExtensaoBannerHome = obj.Rules.Customization.HomeBannerExtension,
                CardIcon = !string.IsNullOrWhiteSpace(obj.Rules.Customization.CardIcon) ? obj.Rules.Customization.CardIcon : regras.Regras.Customizacao.CardIcon,
                CardIconExtension = obj.Rules.Customization.CardIconExtension,
                TextoHome = !string.IsNullOrWhiteSpace(obj.Rules.Customization.HomeText) ? obj.Rules.Customization.HomeText : "Seja bem vindo ao nosso programa de fidelidade!",
                TextoHomeUsa = !string.IsNullOrWhiteSpace(obj.Rules.Customization.HomeTextUsa) ? obj.Rules.Customization.HomeTextUsa : "Welcome to our loyalty program!",
                MenuApp = new List<RegrasCustomizacaoMenuFidelidadePostgreSql>(0)
            };

            // MenuApp starts empty in the new section, so the stored app menu is replaced by
            // exactly the request's AppMenu items, in request order. An item left out of the
            // request is dropped.
            foreach (var item in obj.Rules.Customization.AppMenu)
            {
                regras.Regras.Customizacao.MenuApp.Add(new RegrasCustomizacaoMenuFidelidadePostgreSql
                {
                    Ativo = item.Active,
                    AtivoUsa = item.ActiveUsa,
                    Icone = item.Icon,
                    Nome = item.Name,
                    NomeUsa = item.NameUsa,
                    Ordem = item.Order,
                    Titulo = item.Title,
                    TituloUsa = item.TitleUsa
                });
            }

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Upserts campaign entries keyed by Tipo, copying both language variants of name and
        /// description. Updated entries move to the end of the list, and entries absent from the
        /// request are kept.
        /// </summary>
        public void AtualizarCampanha(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        Campanha = new List<RegrasCampanhaFidelidadePostgreSql>(0)
                    }
                };
            }

            foreach (var item in obj.Rules.Campaign)
            {
                var result = regras.Regras.Campanha.FirstOrDefault(x => x.Tipo == item.Type);

                if (result == null)
                {
                    regras.Regras.Campanha.Add(new RegrasCampanhaFidelidadePostgreSql
                    {
                        Tipo = item.Type,
                        Ativo = item.Active,
                        Descricao = item.Description,
                        DescricaoUsa = item.DescriptionUsa,
                        Pontos = item.Points,
                        Nome = item.Name,
                        NomeUsa = item.NameUsa
                    });
                    continue;
                }

                result.Tipo = item.Type;
                result.Ativo = item.Active;
                result.Descricao = item.Description;
                result.DescricaoUsa = item.DescriptionUsa;
                result.Pontos = item.Points;
                result.Nome = item.Name;
                result.NomeUsa = item.NameUsa;

                regras.Regras.Campanha.Remove(result);
                regras.Regras.Campanha.Add(result);
            }

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Upserts payment-method entries keyed by Tipo. Each entry carries its own ValorPonto and
        /// ValorReais pair, separate from the record-wide ratio set in AdicionarConfiguracaoBase.
        /// </summary>
        public void AtualizarMetodoDePagamento(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        MetodoDePagamento = new List<RegrasMeioDePagamentoFidelidadePostgreSql>(0)
                    }
                };
            }

            foreach (var item in obj.Rules.PaymentMethod)
            {
                // A type that is not found is appended with its values. A found one is updated and
                // moved to the end, the same as in the other list writers.
                var result = regras.Regras.MetodoDePagamento.FirstOrDefault(x => x.Tipo == item.Type);

                if (result == null)
                {
                    regras.Regras.MetodoDePagamento.Add(new RegrasMeioDePagamentoFidelidadePostgreSql
                    {
                        Tipo = item.Type,
                        Ativo = item.Active,
                        ValorPonto = item.ValuePoint,
                        ValorReais = item.ValueReal
                    });
                    continue;
                }

                result.Tipo = item.Type;
                result.Ativo = item.Active;
                result.ValorReais = item.ValueReal;
                result.ValorPonto = item.ValuePoint;

                regras.Regras.MetodoDePagamento.Remove(result);
                regras.Regras.MetodoDePagamento.Add(result);
            }

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Replaces the contacts section wholesale with the contact and sending addresses for both
        /// languages and the EnviarPeloMeuDominio flag. A null Rules.Contacts throws
        /// NullReferenceException when its members are read.
        /// </summary>
        public void AtualizarContatos(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        Contatos = new RegrasContatoFidelidadePostgreSql()
                    }
                };
            }

            regras.Regras.Contatos = new RegrasContatoFidelidadePostgreSql
            {
                EmailParaContato = obj.Rules.Contacts.ContactEmail,
                EmailParaContatoUsa = obj.Rules.Contacts.ContactEmailUsa,
                EmailParaDisparo = obj.Rules.Contacts.ShootingEmail,
                EmailParaDisparoUsa = obj.Rules.Contacts.ShootingEmailUsa,
                EnviarPeloMeuDominio = obj.Rules.Contacts.SubmitByMyDomain
            };

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }

        /// <summary>
        /// Replaces the extra-page section with the request's Active, ShowPage, Style and Script
        /// values, stored as given. Nothing from the stored extra page is kept.
        /// </summary>
        public void AtualizarPaginaExtra(RegraViewModel obj)
        {
            var regras = Obter(obj);

            if (regras == null)
            {
                regras = new RegrasPostgreSql
                {
                    Ativo = true,
                    ResponsavelCadastro = obj.StoreId.ToString(),
                    MembroPaiId = obj.StoreId,
                    App = SettingsEnum.App.FidelizaAi,
                    Regras = new RegrasFidelidadePostgreSql
                    {
                        PontuarBaseadoEmValor = true,
                        PontuarBaseadoEmValorValorReal = 1,
                        PontuarBaseadoEmValorValorPonto = 1,
                        PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql()
                    }
                };
            }

            regras.Regras.PaginaExtra = new RegrasPaginaExtraFidelidadePostgreSql
            {
                Ativo = obj.Rules.ExtraPage.Active,
                MostrarPagina = obj.Rules.ExtraPage.ShowPage,
                Estilo = obj.Rules.ExtraPage.Style,
                Script = obj.Rules.ExtraPage.Script
            };

            regras.PreencherConfiguracao(regras.Regras);
            regras.Ativo = true;
            regras.DataAlteracao = Util.DataHoraBrasilia;
            regras.ResponsavelAlteracao = obj.AccountManager;

            RegrasPostgreSqlValidation.Validar(regras);

            _regrasRepository.Adicionar(regras);
        }
    }
}
