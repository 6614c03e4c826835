/*
 * Declares attendant storage over AtendentePostgreSql with the inherited generic SQL reads. It
 * covers lookups by Guid or by example entity, listing by user, login, menu, password update, add
 * and list.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IAtendenteRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        /// <summary>
        /// There are two Obter overloads: this one takes a Guid, the other an AtendentePostgreSql.
        /// </summary>
        AtendentePostgreSql Obter(System.Guid id);

        IEnumerable<AtendentePostgreSql> ObterPorUsuario(AtendentePostgreSql atendente);
        
        void AtualizarSenha(AtendentePostgreSql atendente);

        AtendentePostgreSql Login(AtendentePostgreSql atendente);
        AtendentePostgreSql ObterMenu(AtendentePostgreSql atendente);
        void Adicionar(AtendentePostgreSql obj);
        IEnumerable<AtendentePostgreSql> Listar(AtendentePostgreSql obj);
        AtendentePostgreSql Obter(AtendentePostgreSql atendente);
    }
}
