/*
 * Declares members over MembroIndicacaoPostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. Most take the entity as input, while ListarPor and
 * ObterTotalPor take a MembroIndicacaoFiltro instead.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroIndicacaoRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        /// <summary>
        /// ListarParaPontuar with Pontuar, and ListarComunicacoesParaEnvio with EnviarComunicado,
        /// each pair a listing with a per-entity action. The contract sets no order between the
        /// members of a pair.
        /// </summary>
        IEnumerable<MembroIndicacaoPostgreSql> ListarParaPontuar(MembroIndicacaoPostgreSql obj);
        void EnviarComunicado(MembroIndicacaoPostgreSql obj);
        void Pontuar(MembroIndicacaoPostgreSql obj);
        IEnumerable<MembroIndicacaoPostgreSql> ListarComunicacoesParaEnvio(MembroIndicacaoPostgreSql obj);
        IEnumerable<MembroIndicacaoPostgreSql> Listar(MembroIndicacaoPostgreSql obj);
     void Adicionar(MembroIndicacaoPostgreSql obj);

        IEnumerable<MembroIndicacaoPostgreSql> ListarPor(MembroIndicacaoFiltro obj);
        /// <summary>
        /// This returns one MembroIndicacaoPostgreSql rather than a numeric type.
        /// </summary>
        MembroIndicacaoPostgreSql ObterTotalPor(MembroIndicacaoFiltro obj);
    }
}
