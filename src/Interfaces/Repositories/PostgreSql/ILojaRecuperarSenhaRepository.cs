/*
 * Declares a Listar, an Obter and a combined AdicionarOuAtualizar over
 * LojaRecuperarSenhaPostgreSql, added to the members of IBasePostgreSqlWriteReadOnlyRepository.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaRecuperarSenhaRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        IEnumerable<LojaRecuperarSenhaPostgreSql> Listar(LojaRecuperarSenhaPostgreSql postgreSql);

        LojaRecuperarSenhaPostgreSql Obter(LojaRecuperarSenhaPostgreSql postgreSql);
        /// <summary>
        /// Unlike the int-returning AdicionarOuAtualizar members on the log interfaces, this one
        /// returns nothing, so callers get no value back.
        /// </summary>
        void AdicionarOuAtualizar(LojaRecuperarSenhaPostgreSql lojaRecuperarSenhaPostgreSql);

    }
}
