/*
 * Declares reads and writes for SQL Server MembroGrupo records grouped by a grupoParceiroId Guid
 * and optionally narrowed by a lojaId string or a membroPaiId Guid, plus a cnpj-based parceiro
 * lookup that returns strings.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroGrupoService
    {
        IList<string> ParceirosPorLoja(string cnpj);

        IList<MembroGrupo> ListarPor(Guid grupoParceiroId);

        IList<MembroGrupo> ListarTodos();

        void Atualizar(MembroGrupo obj);

        /// <summary>
        /// lojaId is a string, while membroPaiId in the next overload is a Guid, so the argument
        /// type picks the filter.
        /// </summary>
        IList<MembroGrupo> ListarPor(Guid grupoParceiroId, string lojaId);

        IList<MembroGrupo> ListarPor(Guid grupoParceiroId, Guid membroPaiId);

        void Adicionar(MembroGrupo obj);

        IList<MembroGrupo> ListarMembroPaiId(Guid membroPaiId);
    }
}
