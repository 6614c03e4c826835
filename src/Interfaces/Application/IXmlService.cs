/*
 * Declares the same LerXml signature as IXmlFullService, but without the Tipo property.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IXmlService
    {
        List<PremioViewModel> LerXml(IntegracaoPostgreSql integracao, RegrasPostgreSql regras, List<PremioViewModel> listaPremio, Guid groupPartnerId);
    }
}
