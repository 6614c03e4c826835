/*
 * Extends IBasePostgreSqlRepository closed over LogVendasParceiro. It adds paged listings keyed by
 * combinations of membropaiid, parceiro and cadastrado, a Listar taking an entity, Remover, and
 * Adicionar and Atualizar, each returning an int.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILogVendasParceiroRepository : IBasePostgreSqlRepository<LogVendasParceiro>
    {
        /// <summary>
        /// Both Guid parameters have the same type, so passing parceiro in place of membropaiid, or
        /// the reverse, still compiles.
        /// </summary>
        IEnumerable<LogVendasParceiro> ListarPor(Guid membropaiid, Guid parceiro, int limit, int offset);
        IEnumerable<LogVendasParceiro> ListarPorParceiro(Guid parceiro, int limit, int offset);
        /// <summary>
        /// This has the same name as the overload above but takes one Guid. Argument count picks
        /// the overload, so dropping the parceiro argument quietly switches to this method.
        /// </summary>
        IEnumerable<LogVendasParceiro> ListarPor(Guid membropaiid, int limit, int offset);
        IEnumerable<LogVendasParceiro> Listar(bool cadastrado, int limit, int offset);
        IEnumerable<LogVendasParceiro> Listar(Guid parceiro, bool cadastrado, int limit, int offset);
        IEnumerable<LogVendasParceiro> Listar(Guid membropaiid, Guid parceiro, bool cadastrado, int limit, int offset);
        IEnumerable<LogVendasParceiro> Listar(int limit, int offset);
        IEnumerable<LogVendasParceiro> Listar(LogVendasParceiro logVendasParceiroRequest);
        void Remover(LogVendasParceiro logVendasParceiroRequest);
        int Adicionar(LogVendasParceiro logVendasParceiroRequest);
        int Atualizar(LogVendasParceiro request);
    }
}
