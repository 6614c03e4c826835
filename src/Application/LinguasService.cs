/*
 * Keeps language records per store in PostgreSQL, turning LinguasViewModel input into
 * LinguasPostgreSql entities for ILinguasRepository. Obter and Listar scope every query by
 * StoreId, passed as MembroPaiId, and Listar also passes the view model's Offset and Limit for
 * paging. Adicionar calls Obter first, so the lookup always runs before anything is sent to the
 * repository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Implementação do LinguasService
    /// </summary>
    public class LinguasService : ILinguasService
    {
        /// <summary>
        /// Repositório de LinguasPostgreSql
        /// </summary>
        private readonly ILinguasRepository _linguasRepository;

        /// <summary>
        /// Carregando via construtor
        /// </summary>
        /// <param name="linguasRepository"></param>
        public LinguasService(ILinguasRepository linguasRepository)
        {
            _linguasRepository = linguasRepository;
        }

        /// <summary>
        /// Adicionar uma LinguasViewModel
        /// </summary>
        /// <param name="linguasViewModel"></param>
        public void Adicionar(LinguasViewModel linguasViewModel)
        {
            // The existing record is found by the pair StoreId and Id, so the same Id under
            // another store counts as a different record.
            var linguas = Obter(linguasViewModel);
            // A new entity is built only when no record was found, and both timestamps come from
            // the same Util.DataHoraBrasilia read. When a record exists, it is passed on as loaded
            // and the view model's values are not copied onto it.
            linguas = linguas ?? new LinguasPostgreSql
            {
                Id = linguasViewModel.Id,
                Ativo = linguasViewModel.Active,
                DataAlteracao = Util.DataHoraBrasilia,
                DataCadastro = Util.DataHoraBrasilia,
                ResponsavelAlteracao = linguasViewModel.AccountManager,
                Ingles = linguasViewModel.Ingles,
                MembroPaiId = linguasViewModel.StoreId,
                UserAgent = linguasViewModel.UserAgent,
                Portugues = linguasViewModel.Portugues,
                ResponsavelCadastro = linguasViewModel.AccountManager
            };

            // This receives either the found entity or the new one, so the repository's Adicionar
            // decides what a second call with the same StoreId and Id does.
            _linguasRepository.Adicionar(linguas);
        }

        /// <summary>
        /// Listar LinguasPostgreSql com filtros realizados na LinguasViewModel
        /// </summary>
        /// <param name="linguasViewModel"></param>
        /// <returns></returns>
        public IEnumerable<LinguasPostgreSql> Listar(LinguasViewModel linguasViewModel)
            => _linguasRepository.Listar(new LinguasPostgreSql
            {
                MembroPaiId = linguasViewModel.StoreId,
                Offset = linguasViewModel.Offset,
                Limit = linguasViewModel.Limit,
            });

        /// <summary>
        /// Obter a LinguasPostgreSql pelo ViewModel
        /// </summary>
        /// <param name="linguasViewModel"></param>
        /// <returns></returns>
        public LinguasPostgreSql Obter(LinguasViewModel linguasViewModel)
            => _linguasRepository.Obter(new LinguasPostgreSql
            {
                MembroPaiId = linguasViewModel.StoreId,
                Id = linguasViewModel.Id
            });
    }
}
