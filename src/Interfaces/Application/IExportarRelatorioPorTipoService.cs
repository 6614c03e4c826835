/*
 * Contract for one report exporter, identified by its string Tipo. It has two Exportar overloads
 * for an ExportarRelatorioPostgreSql: one returns a DataTable, and the other writes to a given
 * RabbitMQ channel and queue name.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using RabbitMQ.Client;
using System.Data;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IExportarRelatorioPorTipoService
    {
        string Tipo { get; }
        DataTable Exportar(ExportarRelatorioPostgreSql exportar);
        void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue);
    }
}
