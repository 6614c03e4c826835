/*
 * Lists and removes MembroClienteLocalUpload records by handing each call straight to the injected
 * repository, keeping no state beyond that reference.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroClienteLocalUploadService : IMembroClienteLocalUploadService
    {
        private readonly IMembroClienteLocalUploadRepository _membroClienteLocalUploadRepository;

        public MembroClienteLocalUploadService(IMembroClienteLocalUploadRepository membroClienteLocalUploadRepository)
        {
            _membroClienteLocalUploadRepository = membroClienteLocalUploadRepository;
        }
        public IList<MembroClienteLocalUpload> Listar()
        {
            // ToList runs the repository's sequence once and returns a new list, so callers get an
            // IList even if the repository returns a lazily evaluated sequence.
            return _membroClienteLocalUploadRepository.Listar().ToList();
        }

        public void Remover(MembroClienteLocalUpload obj)
        {
            _membroClienteLocalUploadRepository.Remover(obj);
        }
    }
}
