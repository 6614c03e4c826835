/*
 * Extends IBasePostgreSqlRepository closed over LogAtualizacoesPostgreSql. It adds Migrar, a
 * Listar keyed by a Guid plus limit and offset, and Adicionar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogAtualizacoesRepository : IBasePostgreSqlRepository<LogAtualizacoesPostgreSql>
    {
        /// <summary>
        /// This Migrar carries no Obsolete attribute, so calls to it compile without a warning.
        /// </summary>
        void Migrar();
        IEnumerable<LogAtualizacoesPostgreSql> Listar(Guid membroPaiId, int limit, int offset);
        void Adicionar(LogAtualizacoesPostgreSql request);
    }
}
