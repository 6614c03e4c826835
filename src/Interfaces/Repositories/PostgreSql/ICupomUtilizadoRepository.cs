using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Extends the raw-SQL repository for CupomUtilizado with a parameterless Migrar, a listing by
    /// parameter dictionary, and an entity-based add.
    /// </summary>
    public interface ICupomUtilizadoRepository : IBasePostgreSqlRepository<CupomUtilizado>
    {
        void Migrar();
        IEnumerable<CupomUtilizado> Listar(IDictionary<string, object> parametros);
        void Adicionar(CupomUtilizado request);
    }
}
