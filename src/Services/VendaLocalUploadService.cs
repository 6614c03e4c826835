/*
 * Exposes the stored VendaLocalUpload records through their repository: it lists them all as an
 * in-memory list and removes a given record, with no filtering or checks of its own.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class VendaLocalUploadService : IVendaLocalUploadService
    {
        private readonly IVendaLocalUploadRepository _vendaLocalUploadRepository;

        public VendaLocalUploadService(IVendaLocalUploadRepository vendaLocalUploadRepository)
        {
            _vendaLocalUploadRepository = vendaLocalUploadRepository;
        }

        public IList<VendaLocalUpload> Listar()
        {
            // ToList copies the results into a new list, so later removals do not change a list
            // that was already returned.
            return _vendaLocalUploadRepository.Listar().ToList();
        }
        public void Remover(VendaLocalUpload obj)
        {
            _vendaLocalUploadRepository.Remover(obj);
        }
    }
}
