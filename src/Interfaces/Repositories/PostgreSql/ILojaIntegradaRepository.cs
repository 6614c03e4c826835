/*
 * Read-only PostgreSQL repository contract, with localizer support, that uses a LojaFiltro to
 * produce either the daily store-management report or a list of LojasAtivasLI view models.
 */
using System.Collections.Generic;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface ILojaIntegradaRepository : IBasePostgreSqlWriteReadOnlyRepository, IBaseLocalizersRepository
    {
        LojaReportDiarioGestaoLojasViewModel ReportDiarioGestaoLojas(LojaFiltro obj);
        IEnumerable<LojasAtivasLIViewModel> ListaLojas(LojaFiltro obj);
    }
}
