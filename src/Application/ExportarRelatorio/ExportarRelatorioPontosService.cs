/*
 * Exports points-engine records for one parent member from
 * IMotorDePontoRepository.ListarParaExportar, without a ResponsavelCadastro filter. The DataTable
 * path maps each record to formatted text columns. The queue path runs its own paging loop instead
 * of FilaDeExportacao, serializing each raw page to JSON with Util.ObjectToJsonString and sending
 * it through IRabbitMqService.Send. Both paths use Offset 0 and Limit 100 when the request's
 * values are not positive, and both stop only after an empty page.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Data.RabbitMq;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioPontosService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly Interfaces.Application.IRabbitMqService _rabbitMqService;
        public ExportarRelatorioPontosService(IMotorDePontoRepository motorDePontoRepository, Interfaces.Application.IRabbitMqService rabbitMqService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _rabbitMqService = rabbitMqService;
        }

        public string Tipo => "points";

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Document");
            dataTable.Columns.Add("Points");
            dataTable.Columns.Add("Type");
            dataTable.Columns.Add("Status");
            dataTable.Columns.Add("Partner");
            dataTable.Columns.Add("AmountConvertedIntoReais");
            dataTable.Columns.Add("RealValue");
            dataTable.Columns.Add("ShortDescription");
            dataTable.Columns.Add("LongDescription");
            dataTable.Columns.Add("Active");
            dataTable.Columns.Add("Approved");
            dataTable.Columns.Add("DateRegister");
            dataTable.Columns.Add("AccountManager");

            // This filter is the paging state: the repository reads Offset and Limit from it, and
            // the loop changes Offset after each page.
            var model = new MotorDePontoPostgreSql
            {
                MembroPaiId = exportar.MembroPaiId,
                Offset = exportar.Offset > 0 ? exportar.Offset : 0,
                Limit = exportar.Limit > 0 ? exportar.Limit : 100
            };

            while (true)
            {
                try
                {
                    var motorDePontoPostgreSqls = _motorDePontoRepository.ListarParaExportar(model);

                    foreach (var item in motorDePontoPostgreSqls)
                    {
                        // A record that fails to map is logged and left out without stopping the
                        // page.
                        try
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["Document"] = item.Documento?.Trim();
                            // N2 gives two decimals in the current culture, e.g. 12.5 becomes
                            // 12.50.
                            dataRow["Points"] = item.Pontos.ToString("N2");
                            // Enum fields are exported as their descriptions through
                            // SettingsEnum.GetDescription.
                            dataRow["Type"] = SettingsEnum.GetDescription(item.Tipo);
                            dataRow["Status"] = SettingsEnum.GetDescription(item.Status);
                            dataRow["Partner"] = SettingsEnum.GetDescription(item.Parceiro);
                            dataRow["AmountConvertedIntoReais"] = item.ValorConvertidoEmReais.ToString("N2");
                            dataRow["RealValue"] = item.ValorReais.ToString("N2");
                            dataRow["ShortDescription"] = item.DescricaoCurta?.Trim();
                            dataRow["LongDescription"] = item.DescricaoLonga?.Trim();
                            dataRow["Active"] = item.Ativo;
                            dataRow["Approved"] = item.Aprovado;
                            dataRow["DateRegister"] = item.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            dataRow["AccountManager"] = item.ResponsavelCadastro?.Trim();
                            dataTable.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.Message);
                        }
                    }

                    // With Limit 100 from 0 and 230 records, the calls use 0, 100, 200 and 300;
                    // only the empty result at 300 ends the loop.
                    model.Offset += model.Limit;
                    Console.WriteLine($"{model.Offset}");
                    if (!motorDePontoPostgreSqls.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // Query failures are logged and rethrown, discarding the rows built so far.
                    Console.WriteLine(exception.Message);
                    throw;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Sends whole entity pages as JSON rather than table rows, using its own filter object as
        /// paging state.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            var model = new MotorDePontoPostgreSql
            {
                MembroPaiId = exportar.MembroPaiId,
                Offset = exportar.Offset > 0 ? exportar.Offset : 0,
                Limit = exportar.Limit > 0 ? exportar.Limit : 100
            };

            while (true)
            {
                try
                {
                    var motorDePontos = _motorDePontoRepository.ListarParaExportar(model);

                    // The queue name is also the routing key. The send happens before the
                    // emptiness check, so the last message always carries the serialized empty
                    // page.
                    _rabbitMqService.Send(channel, new SendRabbitMq
                    {
                        Queue = queue,
                        RoutingKey = queue,
                        Message = Util.ObjectToJsonString(motorDePontos)
                    });

                    // With 230 records and Limit 100 this sends four messages, holding 100, 100,
                    // 30 and 0 records.
                    model.Offset += model.Limit;
                    Console.WriteLine($"{model.Offset}");
                    if (!motorDePontos.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A failed query or send is logged and rethrown; earlier pages have already
                    // been sent by then.
                    Console.WriteLine(exception.Message);
                    throw;
                }
            }
        }
    }
}
