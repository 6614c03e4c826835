/*
 * Read-only PostgreSQL repository contract, with localizer support, that returns
 * DisparoTemporarioTotal totals for one store id.
 */
using System;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IDisparoTemporarioTotalRepository : IBasePostgreSqlWriteReadOnlyRepository, IBaseLocalizersRepository
    {
        DisparoTemporarioTotalViewModel ObterTotal(Guid lojaId);
    }
}
