/*
 * SQL contract for DadosParaEnvioEmail that adds two ListarDadosParaEnvioEmail overloads, with and
 * without an int tipo, both returning object.
 */
using LordaVio.Shared.Domain.Entities;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IEmailRepository : IBaseSqlRepository<DadosParaEnvioEmail>
    {
        object ListarDadosParaEnvioEmail(Guid membroPaiId, int tipo);
        object ListarDadosParaEnvioEmail(Guid membroPaiId);
    }
}
