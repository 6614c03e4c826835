/*
 * Exports redeemed coupon-prize logs for one store, passing exportar.MembroPaiId as StoreId to
 * IPremioCupomLogService.ListarParaExportar. The DataTable path keeps a single
 * PremioCupomLogViewModel and moves its Offset forward each round, while the queue path builds a
 * new view model per page inside a lambda for FilaDeExportacao.Enviar. Offset defaults to 0 and
 * Limit to 100 when not positive.
 */
using System;
using System.Linq;
using System.Data;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioCuponsResgatadosService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IPremioCupomLogService _premioCupomLogService;
        private readonly Interfaces.Application.IRabbitMqService _rabbitMqService;
        public ExportarRelatorioCuponsResgatadosService(IPremioCupomLogService premioCupomLogService, Interfaces.Application.IRabbitMqService rabbitMqService)
        {
            _rabbitMqService = rabbitMqService;
            _premioCupomLogService = premioCupomLogService;
        }

        public string Tipo => "redeemed-coupons";

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Document");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("CouponValue");
            dataTable.Columns.Add("DateRegister");
            dataTable.Columns.Add("Code");
            dataTable.Columns.Add("Active");
            dataTable.Columns.Add("Used");
            // This model is the shared paging state: ListarParaExportar reads its Offset and
            // Limit, and the loop changes Offset after each page.
            var model = new PremioCupomLogViewModel
            {
                StoreId = exportar.MembroPaiId,
                Limit = exportar.Limit > 0 ? exportar.Limit : 100,
                Offset = exportar.Offset > 0 ? exportar.Offset : 0
            };
            while (true)
            {
                try
                {
                    // ToList runs the query once per page, so the Any check below does not query
                    // again.
                    var premios = _premioCupomLogService.ListarParaExportar(model).ToList();

                    foreach (var item in premios)
                    {
                        try
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["Document"] = item.Documento?.Trim();
                            dataRow["Name"] = item.Nome;
                            // N2 gives two decimals with group separators in the current culture,
                            // e.g. 1234.5 becomes 1,234.50 under en-US.
                            dataRow["CouponValue"] = item.ValorCupom.ToString("N2");
                            dataRow["DateRegister"] = item.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            dataRow["Code"] = item.Codigo;
                            dataRow["Active"] = item.Ativo;
                            dataRow["Used"] = item.Usado;
                            dataTable.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.Message);
                        }
                    }

                    // With Limit 100 from offset 0 and 120 logs, the calls use 0, 100 and 200, and
                    // the empty result at 200 ends the loop.
                    model.Offset += model.Limit;
                    Console.WriteLine(string.Format("{0}", model.Offset));
                    if (!premios.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A failed query is logged and ends the loop, so the method returns the rows
                    // collected before the failure instead of throwing.
                    Console.WriteLine(exception.Message);
                    break;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// The lambda builds a fresh view model per call, so no paging state is shared with the
        /// DataTable path.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            FilaDeExportacao.Enviar(_rabbitMqService, channel, queue, exportar.Offset > 0 ? exportar.Offset : 0, exportar.Limit > 0 ? exportar.Limit : 100,
                (offset, limit) => _premioCupomLogService.ListarParaExportar(new PremioCupomLogViewModel { StoreId = exportar.MembroPaiId, Offset = offset, Limit = limit }));
        }
    }
}
