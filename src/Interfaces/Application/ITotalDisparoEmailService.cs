/*
 * Declares a single operation that adds a TotalDisparoEmail record.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ITotalDisparoEmailService
    {
        void Adicionar(TotalDisparoEmail request);
    }
}
