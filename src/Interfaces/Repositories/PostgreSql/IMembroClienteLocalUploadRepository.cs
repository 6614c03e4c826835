/*
 * Extends IBasePostgreSqlRepository closed over MembroClienteLocalUpload and adds only a
 * parameterless Listar and a Remover that takes one entity.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroClienteLocalUploadRepository : IBasePostgreSqlRepository<MembroClienteLocalUpload>
    {
        IEnumerable<MembroClienteLocalUpload> Listar();
        void Remover(MembroClienteLocalUpload obj);
    }
}
