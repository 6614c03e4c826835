/*
 * Contract over PostgreSql CupomUtilizado entities. Each list call pages with offset and limit,
 * filtering by a utilizado flag with or without membroPaiId, or by member, document and code.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ICupomUtilizadoService
    {
        IEnumerable<CupomUtilizado> Listar(Guid membroPaiId, bool utilizado, int offset, int limit);

        IEnumerable<CupomUtilizado> Listar(bool utilizado, int offset, int limit);

        IEnumerable<CupomUtilizado> Listar(Guid membroPaiId, string documento, string codigo, int offset, int limit);

        void Adicionar(CupomUtilizado request);
    }
}
