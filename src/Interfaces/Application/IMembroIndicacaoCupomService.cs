/*
 * Declares a contract over MembroIndicacaoCupomPostgreSql records in which every member takes a
 * MembroIndicacaoCupomViewModel. Two members return single entities, two return sequences, and
 * Adicionar returns nothing.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMembroIndicacaoCupomService
    {
        MembroIndicacaoCupomPostgreSql ObterPor(MembroIndicacaoCupomViewModel obj);
        /// <summary>
        /// ListarTodos and Listar have identical signatures, so only the implementation tells their
        /// results apart.
        /// </summary>
        IEnumerable<MembroIndicacaoCupomPostgreSql> ListarTodos(MembroIndicacaoCupomViewModel obj);
        IEnumerable<MembroIndicacaoCupomPostgreSql> Listar(MembroIndicacaoCupomViewModel obj);
        MembroIndicacaoCupomPostgreSql Obter(MembroIndicacaoCupomViewModel obj);
        void Adicionar(MembroIndicacaoCupomViewModel obj);
    }
}
