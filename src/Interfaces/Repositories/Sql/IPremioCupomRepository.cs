/*
 * Repository contract for PremioCupom on the base SQL repository. It lists all records or those
 * matching a parent member and document, adds one returning an int, and flags a given record
 * through MarcarCupomComoUtilizado.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IPremioCupomRepository : IBaseSqlRepository<PremioCupom>
    {
        void MarcarCupomComoUtilizado(PremioCupom premioCupomRequest);
        IEnumerable<PremioCupom> Listar();
        IEnumerable<PremioCupom> Listar(Guid membroPaiId, string documento);
        int Adicionar(PremioCupom premioCupomRequest);
    }
}
