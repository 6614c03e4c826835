/*
 * Stands alone without IBaseSqlRepository and offers only fetching one MembroSegmento by a lojaId
 * Guid, or adding one.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMembroSegmentoRepository
    {
        MembroSegmento Obter(Guid lojaId);
        void Adicionar(MembroSegmento obj);
    }
}
