/*
 * Contract for VendaLocalUpload rows on the generic base repository, adding a parameterless Listar
 * and a single-entity Remover.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IVendaLocalUploadRepository : IBasePostgreSqlRepository<VendaLocalUpload>
    {
        IEnumerable<VendaLocalUpload> Listar();
        void Remover(VendaLocalUpload obj);
    }
}
