/*
 * Declares Premio operations over two entity types: Premio from the SqlServer namespace and
 * PremioPostgreSql from the PostgreSql namespace. ObterId is overloaded on those two types, and
 * MigrarSqlParaPostgre takes and returns nothing.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IPremioService
    {
        IList<Premio> ListarPorId(Guid membroPaiId);

        Premio ObterId(Premio obj);

        void MigrarSqlParaPostgre();

        PremioPostgreSql ObterId(PremioPostgreSql obj);

        PremioPostgreSql Obter(PremioPostgreSql obj);

        void Adicionar(PremioPostgreSql obj);
    }
}
