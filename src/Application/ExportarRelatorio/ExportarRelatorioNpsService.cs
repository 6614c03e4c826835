/*
 * Exports NPS quiz answers for one store, passing exportar.MembroPaiId as StoreId to
 * IQuizRespostaService.ListarParaExportar. The DataTable path keeps one QuizRespostaViewModel as
 * paging state and moves its Offset each round; the queue path gives FilaDeExportacao.Enviar a
 * lambda that builds a new view model per page. Offset defaults to 0 and Limit to 100 when not
 * positive.
 */
using System;
using System.Linq;
using System.Data;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioNpsService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IQuizRespostaService _quizRespostaService;
        private readonly Interfaces.Application.IRabbitMqService _rabbitMqService;
        public ExportarRelatorioNpsService(IQuizRespostaService quizRespostaService, Interfaces.Application.IRabbitMqService rabbitMqService)
        {
            _rabbitMqService = rabbitMqService;
            _quizRespostaService = quizRespostaService;
        }

        public string Tipo => "nps";

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Document");
            dataTable.Columns.Add("Score");
            dataTable.Columns.Add("Note");
            dataTable.Columns.Add("DateRegister");
            dataTable.Columns.Add("Punctuated");
            dataTable.Columns.Add("Active");

            // ListarParaExportar reads Offset and Limit from this object, and the loop changes
            // Offset on it after each page.
            var model = new QuizRespostaViewModel
            {
                StoreId = exportar.MembroPaiId,
                Offset = exportar.Offset > 0 ? exportar.Offset : 0,
                Limit = exportar.Limit > 0 ? exportar.Limit : 100
            };

            while (true)
            {
                try
                {
                    // ToList runs the page query once, so the Any check below reuses the same
                    // records.
                    var quizRespostaPostgreSqls = _quizRespostaService.ListarParaExportar(model).ToList();

                    foreach (var item in quizRespostaPostgreSqls)
                    {
                        // An answer that fails to map is logged and skipped; the export continues.
                        try
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["Document"] = item.Documento?.Trim();
                            // Nota goes to the Score column and Resposta to the Note column.
                            dataRow["Score"] = item.Nota;
                            dataRow["Note"] = item.Resposta;
                            dataRow["DateRegister"] = item.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            dataRow["Punctuated"] = item.Pontuada;
                            dataRow["Active"] = item.Ativo;
                            dataTable.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.Message);
                        }
                    }

                    // With Limit 100 from 0 and 150 answers, the calls use 0, 100 and 200; the
                    // empty page at 200 ends the loop.
                    model.Offset += model.Limit;
                    Console.WriteLine($"{model.Offset}");
                    if (!quizRespostaPostgreSqls.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A failed query is logged and ends the loop, so the rows built before it are
                    // still returned.
                    Console.WriteLine(exception.Message);
                    break;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// The lambda builds a fresh view model per call, so it shares no paging state with the
        /// DataTable path.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            FilaDeExportacao.Enviar(_rabbitMqService, channel, queue, exportar.Offset > 0 ? exportar.Offset : 0, exportar.Limit > 0 ? exportar.Limit : 100,
                (offset, limit) => _quizRespostaService.ListarParaExportar(new QuizRespostaViewModel { StoreId = exportar.MembroPaiId, Offset = offset, Limit = limit }));
        }
    }
}
