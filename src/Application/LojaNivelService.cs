/*
 * Maps a store level from its view model to the PostgreSql entity and saves it. It also reads one
 * level by store and level number, or lists all of a store's levels. Each method builds an entity
 * from the view model and runs the matching validation, Validar, ValidarObter or ValidarListar.
 * Only after that does it call the repository.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Domain.ViewModels;
    using System.Collections.Generic;

    public class LojaNivelService : BaseService, ILojaNivelService
    {
        private ILojaNivelRepository _lojaNivelRepository;

        public LojaNivelService(ILojaNivelRepository lojaNivelRepository)
        {
            _lojaNivelRepository = lojaNivelRepository;
        }

        /// <summary>
        /// Unlike LojaQuizService and LojaIndicacaoService, no date is stamped here: DataCadastro,
        /// DataAlteracao and ResponsavelAlteracao are copied from the view model as the caller set
        /// them.
        /// </summary>
        public void Adicionar(LojaNivelViewModel lojaNivelViewModel)
        {
            // Convertendo classe
            var lojaNivelPostgreSql = new LojaNivelPostgreSql
            {
                Ativo = lojaNivelViewModel.Active,
                DataCadastro = lojaNivelViewModel.DateRegister,
                DataAlteracao = lojaNivelViewModel.DataChange,
                ResponsavelAlteracao = lojaNivelViewModel.ResponsibleForChange,
                ResponsavelCadastro = lojaNivelViewModel.AccountManager,
                Nome = lojaNivelViewModel.Name,
                NomeUsa = lojaNivelViewModel.NameUsa,
                MembroPaiId = lojaNivelViewModel.StoreId,
                MensagemEmail = lojaNivelViewModel.EmailMessage,
                TituloEmail = lojaNivelViewModel.EmailTitle,
                Nivel = lojaNivelViewModel.Level,
                Pontos = lojaNivelViewModel.Points,
                MensagemCurta = lojaNivelViewModel.ShortMessage,
                MensagemCurtaUsa = lojaNivelViewModel.ShortMessageUsa,
                UserAgent = lojaNivelViewModel.UserAgent
            };

            LojaNivelPostgreSqlValidation.Validar(lojaNivelPostgreSql);

            _lojaNivelRepository.Adicionar(lojaNivelPostgreSql);
        }

        /// <summary>
        /// Only StoreId and Level reach the lookup entity. The repository's result is returned
        /// unchanged.
        /// </summary>
        public LojaNivelPostgreSql Obter(LojaNivelViewModel lojaNivelViewModel)
        {
            var lojaNivelPostgreSql = new LojaNivelPostgreSql
            {
                MembroPaiId = lojaNivelViewModel.StoreId,
                Nivel = lojaNivelViewModel.Level
            };

            LojaNivelPostgreSqlValidation.ValidarObter(lojaNivelPostgreSql);

            lojaNivelPostgreSql = _lojaNivelRepository.Obter(lojaNivelPostgreSql);

            return lojaNivelPostgreSql;
        }

        public IEnumerable<LojaNivelPostgreSql> Listar(LojaNivelViewModel lojaNivelViewModel)
        {
            // Filters on StoreId alone; Level and the other view model fields are not passed on.
            var lojaNivelPostgreSql = new LojaNivelPostgreSql
            {
                MembroPaiId = lojaNivelViewModel.StoreId,
            };

            LojaNivelPostgreSqlValidation.ValidarListar(lojaNivelPostgreSql);

            var result = _lojaNivelRepository.Listar(lojaNivelPostgreSql);

            return result;
        }
    }
}
