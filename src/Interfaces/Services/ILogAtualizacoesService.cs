/*
 * Declares a migration call, an add, and a paged list of LogAtualizacoesPostgreSql records keyed
 * by a membroPaiId Guid.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogAtualizacoesService
    {
        void Migrar();

        /// <summary>
        /// Offset comes before limit, and limit defaults to 10, so Listar(id, 20) asks for offset
        /// 20 with limit 10.
        /// </summary>
        IEnumerable<LogAtualizacoesPostgreSql> Listar(Guid membroPaiId, int offset, int limit = 10);

        void Adicionar(LogAtualizacoesPostgreSql request);
    }
}
