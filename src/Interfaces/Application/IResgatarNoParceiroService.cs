/*
 * Declares redemption with a partner: Resgatar pairs a PremioCupomLogViewModel with an untyped
 * object, and GrupoParceiroId exposes a Guid.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IResgatarNoParceiroService
    {
        Guid GrupoParceiroId { get; }
        KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql);
    }
}
