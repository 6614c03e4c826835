/*
 * Builds the full client-member export for one parent member, either as an in-memory DataTable or
 * by passing paging to a queue sender. The DataTable path reads members in fixed pages of 100
 * through IMembroClienteService.Listar, maps each one to a row of trimmed, formatted text columns,
 * and keeps paging until a page comes back empty. The queue path hands FilaDeExportacao.Enviar a
 * start offset of 0, a page size of 100 and a callback that runs the same Listar query for any
 * offset and limit.
 */
using System;
using System.Linq;
using System.Data;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;

using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    public class ExportarRelatorioClienteService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IMembroClienteService _membroClienteService;
        private readonly Interfaces.Application.IRabbitMqService _rabbitMqService;
        public ExportarRelatorioClienteService(IMembroClienteService membroClienteService, Interfaces.Application.IRabbitMqService rabbitMqService)
        {
            _rabbitMqService = rabbitMqService;
            _membroClienteService = membroClienteService;
        }

        /// <summary>
        /// Report-type key this exporter exposes through IExportarRelatorioPorTipoService.
        /// </summary>
        public string Tipo => "client-all";

        /// <summary>
        /// The request's own Offset and Limit are not read here, so the export always starts at 0
        /// and covers every page for exportar.MembroPaiId.
        /// </summary>
        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            // Columns added by name only are string-typed, so flags and dates below are stored as
            // text, and each row assignment must use these exact names.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Firstname");
            dataTable.Columns.Add("Lastname");
            dataTable.Columns.Add("CompanyName");
            dataTable.Columns.Add("CnpjCompany");
            dataTable.Columns.Add("Document");
            dataTable.Columns.Add("Birthdate");
            dataTable.Columns.Add("Sex");
            dataTable.Columns.Add("Email");
            dataTable.Columns.Add("Telephone");
            dataTable.Columns.Add("Cellphone");
            dataTable.Columns.Add("Address");
            dataTable.Columns.Add("Number");
            dataTable.Columns.Add("Complement");
            dataTable.Columns.Add("City");
            dataTable.Columns.Add("District");
            dataTable.Columns.Add("State");
            dataTable.Columns.Add("ZipCode");
            dataTable.Columns.Add("Active");
            dataTable.Columns.Add("IAcceptRegulation");
            dataTable.Columns.Add("IAgreeToReceiveSms");
            dataTable.Columns.Add("IAgreeToReceiveEmail");
            dataTable.Columns.Add("DateRegister");
            dataTable.Columns.Add("AccountManager");

            var offset = 0;
            while (true)
            {
                try
                {
                    var membroClientePostgreSqls = _membroClienteService.Listar(new MembroClientePostgreSql
                    {
                        MembroPaiId = exportar.MembroPaiId,
                        Offset = offset,
                        Limit = 100
                    });

                    foreach (var item in membroClientePostgreSqls)
                    {
                        // A member whose row fails to build is logged and skipped, so one bad
                        // record does not stop the export.
                        try
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["Firstname"] = item.PrimeiroNome?.Trim();
                            dataRow["Lastname"] = item.Sobrenome?.Trim();
                            dataRow["CompanyName"] = item.RazaoSocial?.Trim();
                            dataRow["CnpjCompany"] = item.Cnpj?.Trim();
                            dataRow["Document"] = item.Documento?.Trim();
                            // A missing birth date becomes an empty string rather than DBNull.
                            dataRow["Birthdate"] = item.DataNascimento.HasValue ? item.DataNascimento.Value.ToString("dd/MM/yyyy") : "";
                            // Only the two known enum values get a label; any other Sexo value is
                            // written as "Não informado".
                            dataRow["Sex"] = item.Sexo == Packages.Common.Enums.SettingsEnum.Sexo.MASCULINO ? "Masculino" : item.Sexo == Packages.Common.Enums.SettingsEnum.Sexo.FEMININO ? "Feminino" : "Não informado";
                            dataRow["Email"] = item.Email?.Trim();
                            dataRow["Telephone"] = item.Telefone?.Trim();
                            dataRow["Cellphone"] = item.Celular?.Trim();
                            dataRow["Address"] = item.Logradouro?.Trim();
                            dataRow["Number"] = item.Numero?.Trim();
                            dataRow["Complement"] = item.Complemento?.Trim();
                            dataRow["City"] = item.Cidade?.Trim();
                            dataRow["District"] = item.Bairro?.Trim();
                            dataRow["State"] = item.Uf?.Trim();
                            dataRow["ZipCode"] = item.Cep?.Trim();
                            dataRow["Active"] = item.Ativo;
                            dataRow["IAcceptRegulation"] = item.AceitoRegulamento;
                            dataRow["IAgreeToReceiveSms"] = item.AceitoReceberSMS;
                            dataRow["IAgreeToReceiveEmail"] = item.AceitoReceberEmail;
                            dataRow["DateRegister"] = item.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            dataRow["AccountManager"] = item.ResponsavelCadastro?.Trim();
                            dataTable.Rows.Add(dataRow);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.Message);
                        }
                    }

                    // The offset advances before the empty check, so with 250 members the calls
                    // use offsets 0, 100, 200 and 300; the short page of 50 at 200 does not end
                    // the loop, only the empty one at 300 does.
                    offset = offset + 100;
                    Console.WriteLine($"{offset}");
                    if (!membroClientePostgreSqls.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    // A failed page query is logged and rethrown, so the caller gets no partial
                    // table.
                    Console.WriteLine(exception.Message);
                    throw;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// No DataTable here; the lambda captures exportar and rebuilds the Listar filter for
        /// whatever offset and limit Enviar asks for.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            FilaDeExportacao.Enviar(_rabbitMqService, channel, queue, 0, 100,
                (offset, limit) => _membroClienteService.Listar(new MembroClientePostgreSql { MembroPaiId = exportar.MembroPaiId, Offset = offset, Limit = limit }));
        }
    }
}
