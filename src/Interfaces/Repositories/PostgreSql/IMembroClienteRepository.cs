/*
 * Declares members over MembroClientePostgreSql, added to those of
 * IBasePostgreSqlWriteReadOnlyRepository. It has several single-field Atualizar variants, a full
 * Atualizar and AtualizarTodos, Adicionar and Remover, entity-driven listings, lookups by entity
 * or by Guid, and a total returned as a long.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IMembroClienteRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void AtualizarEmail(MembroClientePostgreSql membro);

        void AtualizarCelular(MembroClientePostgreSql membro);
        void AtualizarDataNascimento(MembroClientePostgreSql membro);
        void AdicionarOuAtualizarProcesso(MembroClientePostgreSql request);
        IEnumerable<MembroClientePostgreSql> ListarParaEnvioBemVindo(MembroClientePostgreSql membro);
        MembroClientePostgreSql ObterPor(MembroClientePostgreSql membro);
        IEnumerable<MembroClientePostgreSql> ListarAniversariantes(MembroClientePostgreSql membro);
        /// <summary>
        /// The total is returned as a long, so it can go beyond int range.
        /// </summary>
        long ObterTotal(MembroClientePostgreSql membro);


        void AtualizarEnviadoBemVindo(MembroClientePostgreSql membro);
        void AtualizarDescadastrado(MembroClientePostgreSql membro);

        void AtualizarDetalhe(MembroClientePostgreSql membro);

        void Remover(MembroClientePostgreSql membro);
        void AtualizarTodos(MembroClientePostgreSql membro);
        void Atualizar(MembroClientePostgreSql membro);
        void Adicionar(MembroClientePostgreSql membro);
        /// <summary>
        /// There are two Obter overloads: this one takes an entity and the one below takes a Guid.
        /// The argument type decides which one runs.
        /// </summary>
        MembroClientePostgreSql Obter(MembroClientePostgreSql membro);
        IEnumerable<MembroClientePostgreSql> Listar(MembroClientePostgreSql membro);

        MembroClientePostgreSql Obter(System.Guid id);
    }
}
