/*
 * Declares queries and writes for LogVendasParceiro records, filtered by a parceiro Guid, a
 * membropaiid Guid and a cadastrado flag in several combinations, all paged with limit before
 * offset, plus add, update, remove and Cassandra migration.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILogVendasParceiroService
    {
        /// <summary>
        /// ListarPorParceiro and ListarPor share the signature (Guid, int, int), so only the method
        /// name decides whether the Guid is read as a parceiro or a membropaiid.
        /// </summary>
        IList<LogVendasParceiro> ListarPorParceiro(Guid parceiro, int limit, int offset);

        IList<LogVendasParceiro> ListarPor(Guid membropaiid, int limit, int offset);

        IList<LogVendasParceiro> Listar(bool cadastrado, int limit, int offset);

        IList<LogVendasParceiro> Listar(Guid parceiro, bool cadastrado, int limit, int offset);

        /// <summary>
        /// Both ids are Guids, so swapping membropaiid and parceiro still compiles; named arguments
        /// keep them apart.
        /// </summary>
        IList<LogVendasParceiro> Listar(Guid membropaiid, Guid parceiro, bool cadastrado, int limit, int offset);

        IList<LogVendasParceiro> Listar(int limit, int offset);

        IList<LogVendasParceiro> Listar(LogVendasParceiro logVendasParceiroRequest);

        void Remover(LogVendasParceiro logVendasParceiroRequest);

        void Adicionar(LogVendasParceiro logVendasParceiroRequest);

        void Atualizar(LogVendasParceiro obj);

        void MigrarParaCassandra();
    }
}
