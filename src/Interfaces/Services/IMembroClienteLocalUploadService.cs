/*
 * Declares listing of MembroClienteLocalUpload records and removal of one record.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMembroClienteLocalUploadService
    {
        IList<MembroClienteLocalUpload> Listar();

        void Remover(MembroClienteLocalUpload obj);
    }
}
