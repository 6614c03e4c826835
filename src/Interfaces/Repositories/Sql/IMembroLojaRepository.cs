/*
 * Extends the base SQL repository for MembroLoja with one explicit Adicionar that returns nothing.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMembroLojaRepository : IBaseSqlRepository<MembroLoja>
    {
        void Adicionar(MembroLoja obj);
    }
}
