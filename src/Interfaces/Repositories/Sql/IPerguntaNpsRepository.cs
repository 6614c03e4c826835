/*
 * Standalone repository contract whose only query returns a single PerguntaNps for a membroPaiId.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IPerguntaNpsRepository
    {
        PerguntaNps ListarPor(Guid membroPaiId);
    }
}
