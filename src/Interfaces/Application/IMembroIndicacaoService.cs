/*
 * Declares a contract over MembroIndicacaoPostgreSql records that mostly takes
 * MembroIndicacaoViewModel input, plus one filtered query, ListarPor, that takes
 * MembroIndicacaoFiltro and returns Resultado. Three members return entity sequences and two
 * return nothing.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMembroIndicacaoService
    {
        IEnumerable<MembroIndicacaoPostgreSql> ListarParaPontuar(MembroIndicacaoViewModel obj);
        IEnumerable<MembroIndicacaoPostgreSql> ListarComunicacoesParaEnvio(MembroIndicacaoViewModel obj);
        void Pontuar(MembroIndicacaoViewModel obj);
        void EnviarComunicado(MembroIndicacaoViewModel obj);
        IEnumerable<MembroIndicacaoPostgreSql> Listar(MembroIndicacaoViewModel obj);
        /// <summary>
        /// Adicionar returns a plain object, so callers must cast or inspect the value at run time
        /// to use it.
        /// </summary>
        object Adicionar(MembroIndicacaoViewModel obj);
        Resultado ListarPor(MembroIndicacaoFiltro obj);
    }
}
