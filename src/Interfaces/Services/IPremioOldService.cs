/*
 * Prize service spanning two stores, where SQL Server Premio entities are listed by membroPaiId or
 * fetched by id, PostgreSQL prizes are fetched or added, and MigrarSqlParaPostgre takes no
 * arguments.
 */
namespace LordaVio.Shared.Domain.Interfaces.Services
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using SqlServer = LordaVio.Shared.Domain.Entities.SqlServer;
    using System;
    using System.Collections.Generic;

    #region Tabela de Prêmio

    /// <summary>
    /// Interface do Serviço para a Tabela de Prêmio On Old
    /// </summary>
    public interface IPremioOldService
    {
        IList<SqlServer.Premio> ListarPorId(Guid membroPaiId);

        SqlServer.Premio ObterId(SqlServer.Premio obj);

        void MigrarSqlParaPostgre();

        /// <summary>
        /// Overloads ObterId by entity type, so the argument's static type picks the SQL Server or
        /// the PostgreSQL version.
        /// </summary>
        PremioPostgreSql ObterId(PremioPostgreSql obj);

        PremioPostgreSql Obter(PremioPostgreSql obj);

        void Adicionar(PremioPostgreSql obj);
    }

    #endregion Tabela de Prêmio
}
