/*
 * Declares a lookup of a MembroSegmento by a store Guid and the adding of a MembroSegmento record.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroSegmentoService
    {
        MembroSegmento Obter(Guid lojaId);

        void Adicionar(MembroSegmento obj);
    }
}
