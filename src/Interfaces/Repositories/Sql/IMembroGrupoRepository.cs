/*
 * Repository contract for MembroGrupo on top of IBaseSqlRepository<MembroGrupo>, adding lists
 * keyed by group partner id, store id, parent member id or member id, plus single add and update.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMembroGrupoRepository : IBaseSqlRepository<MembroGrupo>
    {
        IEnumerable<string> ParceirosPorLoja(string cnpj);
        IEnumerable<MembroGrupo> ListarPor(Guid grupoParceiroId);
        IEnumerable<MembroGrupo> ListarTodos();
        void Atualizar(MembroGrupo obj);
        IEnumerable<MembroGrupo> ListarPor(Guid grupoParceiroId, string lojaId);
        IEnumerable<MembroGrupo> ListarPor(Guid grupoParceiroId, Guid membroPaiId);
        void Adicionar(MembroGrupo obj);
        IEnumerable<MembroGrupo> ListarMembroPaiId(Guid membroPaiId);
        IEnumerable<MembroGrupo> ListarPorMembroId(Guid membroId);
        /// <summary>
        /// Shares its name with the sequence-returning overload above, but with a group partner id
        /// added it yields a single MembroGrupo.
        /// </summary>
        MembroGrupo ListarMembroPaiId(Guid membroPaiId, Guid grupoParceiroId);
    }
}
