/*
 * Builds an in-memory DataTable of redemption records for a parent member, reading the points
 * repository page by page until a page comes back empty. Each record becomes one row of trimmed
 * text, culture-formatted numbers, enum descriptions and a day/month/year timestamp. Only the
 * DataTable overload is supported; the queue-based overload throws.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using System.Data;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioResgatesService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;

        public ExportarRelatorioResgatesService(IMotorDePontoRepository motorDePontoRepository)
        {
            _motorDePontoRepository = motorDePontoRepository;
        }

        /// <summary>
        /// This value is exposed through IExportarRelatorioPorTipoService to identify this
        /// exporter, and it is spelled as it stands.
        /// </summary>
        public string Tipo { get { return "reedem"; } }

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            DataTable dt = new DataTable();

            #region cabeçalho

            // Columns added by name alone are typed as string, so every value assigned below is
            // stored as text.
            dt.Columns.Add("Document");
            dt.Columns.Add("Points");
            dt.Columns.Add("Type");
            dt.Columns.Add("Status");
            dt.Columns.Add("Partner");
            dt.Columns.Add("AmountConvertedIntoReais");
            dt.Columns.Add("RealValue");
            dt.Columns.Add("ShortDescription");
            dt.Columns.Add("LongDescription");
            dt.Columns.Add("Active");
            dt.Columns.Add("Approved");
            dt.Columns.Add("DateRegister");
            dt.Columns.Add("AccountManager");

            #endregion cabeçalho

            // Non-positive paging input falls back to offset 0 and page size 100. Because model is
            // a separate object, advancing its Offset leaves exportar unchanged.
            var model = new MotorDePontoPostgreSql
            {
                MembroPaiId = exportar.MembroPaiId,
                Offset = exportar.Offset > 0 ? exportar.Offset : 0,
                Limit = exportar.Limit > 0 ? exportar.Limit : 100
            };

            // The loop ends only on an empty page. With Limit 100 and 250 records, queries run at
            // offsets 0, 100 and 200, where the last returns 50. One more query at 300 returns
            // nothing and breaks the loop.
            while (true)
            {
                try
                {
                    var pilha = _motorDePontoRepository.ListarParaExportarResgates(model);

                    foreach (var obj in pilha)
                    {
                        // A record that fails conversion is logged and skipped, so the table can
                        // hold fewer rows than the repository returned.
                        try
                        {
                            DataRow row = dt.NewRow();

                            row["Document"] = obj.Documento?.Trim();
                            // N2 uses the current culture, so the separators in Points,
                            // AmountConvertedIntoReais and RealValue depend on the machine running
                            // the export.
                            row["Points"] = obj.Pontos.ToString("N2");
                            row["Type"] = SettingsEnum.GetDescription(obj.Tipo);
                            row["Status"] = SettingsEnum.GetDescription(obj.Status);
                            row["Partner"] = SettingsEnum.GetDescription(obj.Parceiro);
                            row["AmountConvertedIntoReais"] = obj.ValorConvertidoEmReais.ToString("N2");
                            row["RealValue"] = obj.ValorReais.ToString("N2");
                            row["ShortDescription"] = obj.DescricaoCurta?.Trim();
                            row["LongDescription"] = obj.DescricaoLonga?.Trim();
                            row["Active"] = obj.Ativo;
                            row["Approved"] = obj.Aprovado;
                            row["DateRegister"] = obj.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            row["AccountManager"] = obj.ResponsavelCadastro?.Trim();

                            dt.Rows.Add(row);
                        }
                        catch (System.Exception ex)
                        {
                            System.Console.WriteLine(ex.Message);
                        }
                    }

                    // The offset is advanced before the empty check, so the last value printed is
                    // one page past the data.
                    model.Offset = model.Offset + model.Limit;

                    System.Console.WriteLine($"{model.Offset}");

                    if (!pilha.Any()) { break; }
                }
                catch (System.Exception ex)
                {
                    // A page-level failure is logged and then rethrown, so one failed query aborts
                    // the whole export and no partial table is returned.
                    System.Console.WriteLine(ex.Message);
                    throw;
                }
            }

            return dt;
        }

        #region RabbitMq

        /// <summary>
        /// This overload throws NotSupportedException whenever it is called, so callers must use
        /// the DataTable overload for this exporter.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, RabbitMQ.Client.IModel channel, string queue)
        {
            throw new System.NotSupportedException();
        }

        #endregion RabbitMq
    }
}
