using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    /// <summary>
    /// Declares add, remove and a parameterless listing of ExportarRelatorioPostgreSql requests,
    /// plus the inherited generic SQL reads.
    /// </summary>
    public interface IExportarRelatorioRepository : IBasePostgreSqlWriteReadOnlyRepository
    {
        void Adicionar(ExportarRelatorioPostgreSql request);
        void Remover(ExportarRelatorioPostgreSql request);
        IEnumerable<ExportarRelatorioPostgreSql> Listar();
    }
}
