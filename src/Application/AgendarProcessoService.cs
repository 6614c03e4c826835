/*
 * Turns an AgendarProcessoViewModel into an AgendarProcessoPostgreSql entity and hands it to the
 * injected repository, and passes list requests straight through to that same repository. The
 * service keeps no state apart from the repository it is given.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class AgendarProcessoService : IAgendarProcessoService
    {
        #region ctor

        private readonly IAgendarProcessoRepository _agendarProcessoRepository;
        public AgendarProcessoService(IAgendarProcessoRepository agendarProcessoRepository)
        {
            _agendarProcessoRepository = agendarProcessoRepository;
        }
        #endregion

        #region methods

        public void Adicionar(AgendarProcessoViewModel obj)
        {
            // Both DataCadastro and DataAlteracao are filled from Util.DataHoraBrasilia. Some
            // fields change name on the way: StoreId becomes MembroPaiId and AccountManager
            // becomes ResponsavelCadastro.
            var objAgendarProcesso = new AgendarProcessoPostgreSql
            {
                Id = obj.Id,
                Ativo = obj.Active,
                DataAlteracao = Util.DataHoraBrasilia,
                DataCadastro = Util.DataHoraBrasilia,
                DataAgendamento = obj.SchedulingDate,
                MembroPaiId = obj.StoreId,
                Processo = obj.Process,
                ResponsavelAlteracao = obj.ResponsibleForChange,
                ResponsavelCadastro = obj.AccountManager
            };
            _agendarProcessoRepository.Adicionar(objAgendarProcesso);
        }
        public IEnumerable<AgendarProcessoPostgreSql> Listar(AgendarProcessoPostgreSql obj)
        {
            // The filter entity goes to the repository unchanged, and no mapping happens here.
            var retorno = _agendarProcessoRepository.Listar(obj);
            return retorno;
        }
        #endregion
    }
}
