/*
 * Adds, updates, lists and reads commemorative dates for a store, mapping the view model's English
 * fields onto the PostgreSQL entity. Adicionar and Atualizar call PreencherChave on the entity
 * before validating and saving it. Obter also calls it before querying by store and date, while
 * Listar queries by store and date without it. Atualizar first loads the current row through
 * ObterPorId, using store and Id, and then overwrites its editable fields.
 */
namespace LordaVio.Shared.Domain.Application
{
    using System.Collections.Generic;
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Domain.ViewModels;

    public class LojaDatasComemorativaService : ILojaDatasComemorativaService
    {
        #region --> Variáveis
        private readonly ILojaDatasComemorativaRepository _lojaDatasComemorativaRepository;
        #endregion

        #region --> Construtores
        public LojaDatasComemorativaService(ILojaDatasComemorativaRepository lojaDatasComemorativaRepository) => _lojaDatasComemorativaRepository = lojaDatasComemorativaRepository;
        #endregion

        #region --> Implementações
        public void Adicionar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel)
        {
            // On creation the same account manager is recorded as both creator and last editor,
            // and the change time is set to the Brasília clock.
            var data = new LojaDatasComemorativaPostgreSql
            {
                MembroPaiId = lojaDatasComemorativaViewModel.StoreId,
                DataComemorativa = lojaDatasComemorativaViewModel.CommemorativeDate,
                Ativo = lojaDatasComemorativaViewModel.Active,
                Pontos = lojaDatasComemorativaViewModel.Points,
                Nome = lojaDatasComemorativaViewModel.Name,
                UserAgent = lojaDatasComemorativaViewModel.UserAgent,
                EventoAnual = lojaDatasComemorativaViewModel.AnnualEvent,
                ResponsavelCadastro = lojaDatasComemorativaViewModel.AccountManager,
                ResponsavelAlteracao = lojaDatasComemorativaViewModel.AccountManager,
                DataAlteracao = Util.DataHoraBrasilia,
                TituloEmail = lojaDatasComemorativaViewModel.EmailTitle,
                MensagemEmail = lojaDatasComemorativaViewModel.EmailMessage
            };
            // PreencherChave is called after every field is set and before validation, so it sees
            // the final values.
            data.PreencherChave(data);
            LojaDatasComemorativaPostgreSqlValidation.Validar(data);
            _lojaDatasComemorativaRepository.Adicionar(data);
        }

        public void Atualizar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel)
        {
            // This assumes the store and Id match a stored row; the result is used right away
            // without a null check.
            var data = ObterPorId(lojaDatasComemorativaViewModel);
            // Store, creator and UserAgent are not reassigned; only the editable fields and the
            // editor data are changed.
            data.Nome = lojaDatasComemorativaViewModel.Name;
            data.DataComemorativa = lojaDatasComemorativaViewModel.CommemorativeDate;
            data.Ativo = lojaDatasComemorativaViewModel.Active;
            data.Pontos = lojaDatasComemorativaViewModel.Points;
            data.EventoAnual = lojaDatasComemorativaViewModel.AnnualEvent;
            data.TituloEmail = lojaDatasComemorativaViewModel.EmailTitle;
            data.MensagemEmail = lojaDatasComemorativaViewModel.EmailMessage;
            data.ResponsavelAlteracao = lojaDatasComemorativaViewModel.AccountManager;
            data.DataAlteracao = Util.DataHoraBrasilia;
            data.PreencherChave(data);
            LojaDatasComemorativaPostgreSqlValidation.Validar(data);
            _lojaDatasComemorativaRepository.Atualizar(data);
        }

        public IEnumerable<LojaDatasComemorativaPostgreSql> Listar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel)
        {
            // Only store and date are put on the filter; no key is filled in here.
            var data = new LojaDatasComemorativaPostgreSql
            {
                MembroPaiId = lojaDatasComemorativaViewModel.StoreId,
                DataComemorativa = lojaDatasComemorativaViewModel.CommemorativeDate
            };
            return _lojaDatasComemorativaRepository.Listar(data);
        }

        public LojaDatasComemorativaPostgreSql Obter(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel)
        {
            // The entity is built from the same store and date as in Listar, but PreencherChave is
            // called before the lookup.
            var data = new LojaDatasComemorativaPostgreSql
            {
                MembroPaiId = lojaDatasComemorativaViewModel.StoreId,
                DataComemorativa = lojaDatasComemorativaViewModel.CommemorativeDate
            };
            data.PreencherChave(data);
            data = _lojaDatasComemorativaRepository.Obter(data);
            return data;
        }

        public LojaDatasComemorativaPostgreSql ObterPorId(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel)
        {
            var data = new LojaDatasComemorativaPostgreSql
            {
                MembroPaiId = lojaDatasComemorativaViewModel.StoreId,
                Id = lojaDatasComemorativaViewModel.Id
            };
            data = _lojaDatasComemorativaRepository.ObterPorId(data);
            return data;
        }
        #endregion
    }
}
