/*
 * Wraps a LogVendasParceiro repository. The list methods forward combinations of membropaiid,
 * parceiro, the cadastrado flag and limit/offset paging, and copy the result into a list. Add,
 * update and remove pass straight through. MigrarParaCassandra reads items saved under
 * LogVendasParceiro.txt in the disk cache and sends each one through Adicionar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;

namespace LordaVio.Shared.Domain.Services
{
    public class LogVendasParceiroService : ILogVendasParceiroService
    {
        readonly ILogVendasParceiroRepository _logVendasParceiroRepository;
        readonly IDiscoCacheService _discoCacheService;

        public LogVendasParceiroService(ILogVendasParceiroRepository logVendasParceiroRepository, IDiscoCacheService discoCacheService)
        {
            _logVendasParceiroRepository = logVendasParceiroRepository;
            _discoCacheService = discoCacheService;
        }

        /// <summary>
        /// ToList forces the repository query to run here, so the returned list is fixed and can be
        /// enumerated more than once without another query.
        /// </summary>
        public IList<LogVendasParceiro> ListarPorParceiro(Guid parceiro, int limit, int offset)
        {
            return _logVendasParceiroRepository.ListarPorParceiro(parceiro, limit, offset).ToList();
        }

        /// <summary>
        /// ListarPor filters by membropaiid alone; its two-Guid overload below adds parceiro. The
        /// Listar overloads are the ones that take the cadastrado flag.
        /// </summary>
        public IList<LogVendasParceiro> ListarPor(Guid membropaiid, int limit, int offset)
        {
            return _logVendasParceiroRepository.ListarPor(membropaiid, limit, offset).ToList();
        }

        public IList<LogVendasParceiro> Listar(bool cadastrado, int limit, int offset)
        {
            return _logVendasParceiroRepository.Listar(cadastrado, limit, offset).ToList();
        }

        public IList<LogVendasParceiro> Listar(Guid parceiro, bool cadastrado, int limit, int offset)
        {
            return _logVendasParceiroRepository.Listar(parceiro, cadastrado, limit, offset).ToList();
        }

        public IList<LogVendasParceiro> Listar(Guid membropaiid, Guid parceiro, bool cadastrado, int limit, int offset)
        {
            return _logVendasParceiroRepository.Listar(membropaiid, parceiro, cadastrado, limit, offset).ToList();
        }

        public IList<LogVendasParceiro> ListarPor(Guid membropaiid, Guid parceiro, int limit, int offset)
        {
            return _logVendasParceiroRepository.ListarPor(membropaiid, parceiro, limit, offset).ToList();
        }

        public IList<LogVendasParceiro> Listar(int limit, int offset)
        {
            return _logVendasParceiroRepository.Listar(limit, offset).ToList();
        }

        public IList<LogVendasParceiro> Listar(LogVendasParceiro logVendasParceiroRequest)
        {
            return _logVendasParceiroRepository.Listar(logVendasParceiroRequest).ToList();
        }

        /// <summary>
        /// Unlike the other log services here, adding calls the repository's plain Adicionar, and
        /// updates go through a separate Atualizar.
        /// </summary>
        public void Adicionar(LogVendasParceiro obj)
        {
            _logVendasParceiroRepository.Adicionar(obj);
        }

        public void Atualizar(LogVendasParceiro obj)
        {
            _logVendasParceiroRepository.Atualizar(obj);
        }

        public void Remover(LogVendasParceiro obj)
        {
            _logVendasParceiroRepository.Remover(obj);
        }

        /// <summary>
        /// Because Adicionar here is a plain add, replaying the same cache file again hands the
        /// repository items it may already hold. The loop stops at the first exception.
        /// </summary>
        public void MigrarParaCassandra()
        {
            var items = _discoCacheService.Listar<LogVendasParceiro>("LogVendasParceiro.txt");
            foreach (var item in items)
            {
                Adicionar(item);
            }
        }
    }
}
