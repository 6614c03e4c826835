/*
 * Contract for RelatorioCliente rows built on the generic IBasePostgreSqlRepository, with
 * migration, listing by a string dictionary filter or by membroPaiId, and removal.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IRelatorioClienteRepository : IBasePostgreSqlRepository<RelatorioCliente>
    {
        void Migrar();
        IEnumerable<RelatorioCliente> Listar(IDictionary<string, string> filtro);
        IEnumerable<RelatorioCliente> Listar(Guid membroPaiId);
        void Remover(RelatorioCliente obj);
        void Adicionar(IEnumerable<RelatorioCliente> objs);
        /// <summary>
        /// The single-entity Adicionar returns an int, while the batch overload returns nothing.
        /// </summary>
        int Adicionar(RelatorioCliente obj);
    }
}
