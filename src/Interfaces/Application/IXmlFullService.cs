/*
 * Declares an XML reader that exposes a Tipo string. LerXml returns a PremioViewModel list from
 * the integration, the rules, an existing list and a partner group Guid.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IXmlFullService
    {
        string Tipo { get; }
        List<PremioViewModel> LerXml(IntegracaoPostgreSql integracao, RegrasPostgreSql regras, List<PremioViewModel> listaPremio, Guid groupPartnerId);
    }
}
