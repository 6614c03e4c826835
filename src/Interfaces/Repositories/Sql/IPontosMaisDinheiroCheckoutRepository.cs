/*
 * Extends the base SQL repository for PontosMaisDinheiroCheckout with one lookup yielding a single
 * record for a membroPaiId.
 */
using LordaVio.Shared.Domain.Entities;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IPontosMaisDinheiroCheckoutRepository: IBaseSqlRepository<PontosMaisDinheiroCheckout>
    {
        PontosMaisDinheiroCheckout ListarPor(Guid membroPaiId);
    }
}
