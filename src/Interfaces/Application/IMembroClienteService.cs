/*
 * Declares the contract for member records held as MembroClientePostgreSql. That one type is the
 * argument to every member except the two Login overloads, so the same entity feeds both the
 * Atualizar and Adicionar writes and the Obter and Listar reads. Results come back as nothing, a
 * single entity, a sequence, a long count or the generic Resultado.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMembroClienteService
    {
        void AtualizarEnviadoBemVindo(MembroClientePostgreSql membro);
        void AtualizarDetalhe(MembroClientePostgreSql membro);
        void AtualizarEmail(MembroClientePostgreSql document);
        void AtualizarDataNascimento(MembroClientePostgreSql document);
        void AtualizarCelular(MembroClientePostgreSql document);
        void AtualizarDataAniversarioCelular(MembroClientePostgreSql document);

        void Adicionar(MembroClientePostgreSql request);
        void Remover(MembroClientePostgreSql request);
        /// <summary>
        /// ListarRelatorio is the only member here that returns Resultado rather than entities or a
        /// count.
        /// </summary>
        Resultado ListarRelatorio(MembroClientePostgreSql request);
        IEnumerable<MembroClientePostgreSql> ListarParaEnvioBemVindo(MembroClientePostgreSql request);
        MembroClientePostgreSql ObterPorDocumento(MembroClientePostgreSql membro);
        MembroClientePostgreSql ObterPorEmail(MembroClientePostgreSql membro);
        IEnumerable<MembroClientePostgreSql> ListarAniversariantes(MembroClientePostgreSql membro);
        MembroClientePostgreSql Obter(MembroClientePostgreSql membro);
        MembroClientePostgreSql ObterPor(MembroClientePostgreSql membro);
        long ObterTotal(MembroClientePostgreSql membro);
        IEnumerable<MembroClientePostgreSql> Listar(MembroClientePostgreSql membro);
        /// <summary>
        /// Login is overloaded: one form takes the documento and senha strings, the other a Guid.
        /// Both return Autenticacao, so callers get the same result type whichever key they hold.
        /// </summary>
        Autenticacao Login(string documento, string senha);
        Autenticacao Login(Guid id);
    }
}
