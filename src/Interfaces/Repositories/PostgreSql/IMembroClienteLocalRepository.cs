/*
 * Extends IBasePostgreSqlRepository closed over MembroClienteLocal. It adds four Listar overloads,
 * a Remover, a batch Adicionar that takes a sequence, and an int-returning AdicionarOuAtualizar
 * for single entities.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroClienteLocalRepository : IBasePostgreSqlRepository<MembroClienteLocal>
    {
        IEnumerable<MembroClienteLocal> Listar(int limit, int offset);
        IEnumerable<MembroClienteLocal> Listar(Guid membroPaiId);
        IEnumerable<MembroClienteLocal> Listar(Guid membroPaiId, string documento);
        IEnumerable<MembroClienteLocal> Listar();
        void Remover(MembroClienteLocal obj);
        void Adicionar(IEnumerable<MembroClienteLocal> objs);
        int AdicionarOuAtualizar(MembroClienteLocal obj);  
    }
}
