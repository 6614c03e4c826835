/*
 * Contract for the Aniversario temporary-dispatch store. Callers add and remove
 * DisparoTemporarioPostgreSql entities, list a batch sized by an int limit, and read a
 * DisparoTemporarioViewModel total for one loja Guid.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.DisparoTemporario
{
    public interface IDisparoTemporarioAniversarioRepository : IBasePostgreSqlWriteReadOnlyRepository 
    {
        void Adicionar(DisparoTemporarioPostgreSql obj);
        void Remover(DisparoTemporarioPostgreSql obj);
        IEnumerable<DisparoTemporarioPostgreSql> Listar(int limit);
        /// <summary>
        /// The total is keyed only by lojaId and takes no entity or filter.
        /// </summary>
        DisparoTemporarioViewModel ObterTotal(Guid lojaId);
    }
}
