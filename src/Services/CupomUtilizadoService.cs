/*
 * Builds parameter dictionaries for paged queries over CupomUtilizado records and hands them to
 * the PostgreSQL repository, which also performs Migrar and inserts. Each Listar overload sets
 * limit and offset plus its own filters, using lowercase keys such as "membropaiid" that the
 * repository reads by name. Documents pass through ToReplaceCpfCnpj both when searching and when
 * adding, so stored and searched values share one form.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class CupomUtilizadoService : ICupomUtilizadoService
    {
        private readonly ICupomUtilizadoRepository _cupomUtilizadoRepository;

        public CupomUtilizadoService(ICupomUtilizadoRepository cupomUtilizadoRepository)
        {
            _cupomUtilizadoRepository = cupomUtilizadoRepository;
        }

        public void Migrar()
        {
            _cupomUtilizadoRepository.Migrar();
        }

        public IEnumerable<CupomUtilizado> Listar(bool utilizado, int offset, int limit)
        {
            // Filters only on the utilizado flag, with no member restriction.
            IDictionary<string, object> obj = new Dictionary<string, object>()
            {
                { "limit", limit },
                { "offset", offset },
                { "utilizado", utilizado}
            };

            return _cupomUtilizadoRepository.Listar(obj);
        }

        public IEnumerable<CupomUtilizado> Listar(Guid membroPaiId, bool utilizado, int offset, int limit)
        {
            // Adds the parent member id to the utilizado filter, under the key "membropaiid".
            IDictionary<string, object> obj = new Dictionary<string, object>()
            {
                { "limit", limit },
                { "offset", offset },
                { "membropaiid", membroPaiId },
                { "utilizado", utilizado}
            };

            return _cupomUtilizadoRepository.Listar(obj);
        }

        public IEnumerable<CupomUtilizado> Listar(Guid membroPaiId, string documento, string codigo, int offset, int limit)
        {
            // A blank code or document is sent as an empty string, not null, so both keys are
            // always present. How an empty value filters is left to the repository.
            IDictionary<string, object> obj = new Dictionary<string, object>()
            {
                { "limit", limit },
                { "offset", offset },
                { "membropaiid", membroPaiId },
                { "codigo", string.IsNullOrWhiteSpace(codigo) ? "" : codigo},
                { "documento", string.IsNullOrWhiteSpace(documento) ? "" : documento.ToReplaceCpfCnpj()}
            };

            var query = _cupomUtilizadoRepository.Listar(obj);

            // If a nonzero offset finds nothing, the query is rerun from offset 0 with the same
            // filters and limit. For example, offset 20 against filters that now match 5 rows
            // returns the first page of those 5 instead of an empty list.
            if (offset > 0 && !query.Any())
            {
                obj = new Dictionary<string, object>()
                {
                    { "limit", limit },
                    { "offset", 0 },
                    { "membropaiid", membroPaiId },
                    { "codigo", string.IsNullOrWhiteSpace(codigo) ? "" : codigo},
                    { "documento", string.IsNullOrWhiteSpace(documento) ? "" : documento.ToReplaceCpfCnpj()}
                };

                query = _cupomUtilizadoRepository.Listar(obj);
            }

            return query;
        }

        public void Adicionar(CupomUtilizado request)
        {
            // The document is normalised in place on the caller's object before the insert, so the
            // request passed in is changed.
            request.Documento = request.Documento.ToReplaceCpfCnpj();
            _cupomUtilizadoRepository.Adicionar(request);
        }
    }
}
