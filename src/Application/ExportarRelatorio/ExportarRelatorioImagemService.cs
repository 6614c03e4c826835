/*
 * Exports photo-submission gamification records (TipoGamificacao.FOTO_ENVIADA) for one parent
 * member, either into a DataTable or through FilaDeExportacao.Enviar. Offset falls back to 0 and
 * Limit to 100 when the request's values are not positive, and pages come from
 * IGamificacaoService.ListarParaRelatorio.
 */
using System;
using System.Linq;
using System.Data;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioImagemService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IGamificacaoService _gamificacaoService;
        private readonly Interfaces.Application.IRabbitMqService _rabbitMqService;
        public ExportarRelatorioImagemService(IGamificacaoService gamificacaoService, Interfaces.Application.IRabbitMqService rabbitMqService)
        {
            _rabbitMqService = rabbitMqService;
            _gamificacaoService = gamificacaoService;
        }

        public string Tipo => "photo";

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Document");
            dataTable.Columns.Add("Punctuated");
            dataTable.Columns.Add("DateRegister");
            dataTable.Columns.Add("Points");
            dataTable.Columns.Add("Image");
            dataTable.Columns.Add("Approved");
            // For example, Offset -5 and Limit 0 become 0 and 100.
            var offset = exportar.Offset > 0 ? exportar.Offset : 0;
            var limit = exportar.Limit > 0 ? exportar.Limit : 100;
            while (true)
            {
                try
                {
                    // ToList materializes the page once for both the foreach and the emptiness
                    // check.
                    var gamificacaoPostgreSqls = _gamificacaoService.ListarParaRelatorio(exportar.MembroPaiId, Packages.Common.Enums.SettingsEnum.TipoGamificacao.FOTO_ENVIADA, offset, limit).ToList();

                    foreach (var item in gamificacaoPostgreSqls)
                    {
                        // A failing record is logged and left out; the other records of the page
                        // are still added.
                        try
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["Document"] = item.Documento?.Trim();
                            dataRow["Punctuated"] = item.Pontuado;
                            dataRow["DateRegister"] = item.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            dataRow["Points"] = item.Pontos;
                            // The image value is copied as trimmed text; nulls stay null.
                            dataRow["Image"] = item.Imagem?.Trim();
                            dataRow["Approved"] = item.Aprovado;
                            dataTable.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.Message);
                        }
                    }

                    // Paging continues past short pages and stops only after a query returns no
                    // records.
                    offset = offset + limit;
                    Console.WriteLine($"{offset}");
                    if (!gamificacaoPostgreSqls.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A failed query is logged and rethrown, so no partial table is returned.
                    Console.WriteLine(exception.Message);
                    throw;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Queue variant with the same defaults; the lambda reruns the FOTO_ENVIADA query for each
        /// page.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            FilaDeExportacao.Enviar(_rabbitMqService, channel, queue, exportar.Offset > 0 ? exportar.Offset : 0, exportar.Limit > 0 ? exportar.Limit : 100,
                (offset, limit) => _gamificacaoService.ListarParaRelatorio(exportar.MembroPaiId, Packages.Common.Enums.SettingsEnum.TipoGamificacao.FOTO_ENVIADA, offset, limit));
        }
    }
}
