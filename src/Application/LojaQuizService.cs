/*
 * Saves and reads a store's quiz of a given type with its question list, and lists quizzes for a
 * dashboard page. Adicionar always builds a new entity with a fresh Guid and fills its question
 * list from the view model. It stores the list through PreencherConfiguracao, validates and passes
 * the entity to the repository. The reading methods call PreencherResultado on each entity they
 * return.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaQuizService : ILojaQuizService
    {
        private readonly ILojaQuizRepository _lojaQuizRepository;

        public LojaQuizService(ILojaQuizRepository lojaQuizRepository)
        {
            _lojaQuizRepository = lojaQuizRepository;
        }

        public void Adicionar(LojaQuizViewModel obj)
        {
            // No existing record is looked up first, so each call produces a new Id.
            var result = new LojaQuizPostgreSql
            {
                Ativo = obj.Active,
                MembroPaiId = obj.StoreId,
                UserAgent = obj.UserAgent,
                Id = Guid.NewGuid(),
                Tipo = obj.Type,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager,
                ResponsavelCadastro = obj.AccountManager,
                Titulo = obj.Title,
                TituloUsa = obj.TitleUsa,
                MensagemEmail = obj.EmailMessage,
                MensagemEmailUsa = obj.EmailMessageUsa,
                TituloEmail = obj.EmailTitle,
                TituloEmailUsa = obj.EmailTitleUsa,
                Resultado = new List<ConfiguracaoLojaQuizPostgreSql>(),
            };

            foreach (var item in obj.Settings)
            {
                // Questions are matched by Order inside this loop. A repeated Order keeps its
                // first question and moves it to the end; orders 1, 2, 1 yield order 2 then the
                // first order-1 question.
                var settings = result.Resultado.FirstOrDefault(x => x.Ordem == item.Order) ?? new ConfiguracaoLojaQuizPostgreSql
                {
                    Ordem = item.Order,
                    Questao = item.Question,
                    QuestaoUsa = item.QuestionUsa,
                    Pontos = item.Points,
                    Ativo = item.Active,
                    Periodo = item.Period,
                    PeriodoUsa = item.PeriodUsa,
                    MostrarNoSite = item.ShowOnSite,
                    TituloSite = item.SiteTitle,
                    TituloSiteUsa = item.SiteTitleUsa,
                };

                result.Resultado.Remove(settings);
                result.Resultado.Add(settings);
            }

            // Called after the loop so the stored configuration reflects the finished question
            // list, and before Validar so validation sees it.
            result.PreencherConfiguracao(result.Resultado);
            result.MensagemEmail = obj.EmailMessage;
            result.Ativo = obj.Active;
            result.DataAlteracao = Util.DataHoraBrasilia;
            result.ResponsavelAlteracao = obj.AccountManager;

            LojaQuizPostgreSqlValidation.Validar(result);
            _lojaQuizRepository.Adicionar(result);
        }

        public LojaQuizPostgreSql Obter(LojaQuizViewModel obj)
        {
            var result = _lojaQuizRepository.Obter(new LojaQuizPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Tipo = obj.Type,
            });

            result?.PreencherResultado(result);

            return result;
        }

        public List<LojaQuizPostgreSql> ListarParaDashboard(LojaQuizPostgreSql obj)
        {
            // Only Limit and Offset are copied from obj, so its other fields do not narrow the
            // dashboard list.
            var result = _lojaQuizRepository.ListarParaDashboard(new LojaQuizPostgreSql
            {
                Limit = obj.Limit,
                Offset = obj.Offset
            }).ToList();

            foreach (var item in result)
            {
                // The ?. skips null entries, which stay in the returned list as null.
                item?.PreencherResultado(item);
            }

            return result;
        }
    }
}
