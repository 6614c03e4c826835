/*
 * Declares a contract over MeusAplicativosPostgreSql records. Every member except the
 * parameterless Migrar takes that entity, and only Listar, Obter and AppAtivo return values, the
 * last as a bool.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMeusAplicativosService
    {
        void AdicionarOld(MeusAplicativosPostgreSql obj);
        /// <summary>
        /// Migrar takes no argument, so any input it uses must come from the implementation itself.
        /// </summary>
        void Migrar();
        IEnumerable<MeusAplicativosPostgreSql> Listar(MeusAplicativosPostgreSql obj);
        MeusAplicativosPostgreSql Obter(MeusAplicativosPostgreSql obj);
        void Adicionar(MeusAplicativosPostgreSql obj);
        void AdicionarAppExtra(MeusAplicativosPostgreSql obj);
        void AdicionarOuAtualizarSimples(MeusAplicativosPostgreSql obj);
        bool AppAtivo(MeusAplicativosPostgreSql obj);
    }
}
