/*
 * SQL contract for CupomLojaIntegrada that adds Resgatar, which takes ids, a resgatado flag, a cpf
 * and the name of the person responsible.
 */
using LordaVio.Shared.Domain.Entities;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface ICupomLojaIntegradaRepository : IBaseSqlRepository<CupomLojaIntegrada>
    {
        void Resgatar(Guid membroPaiId, Guid id, bool resgatado, string cpf, string responsavelAlteracao);
    }
}
