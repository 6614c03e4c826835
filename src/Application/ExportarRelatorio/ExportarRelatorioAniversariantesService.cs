/*
 * Builds a birthday report as a DataTable for one parent member (MembroPaiId). Exportar defines 23
 * columns, then pages through IMembroClienteService.ListarAniversariantes 100 records at a time,
 * passing the current Brasília date and time as the date filter. Each record becomes one row with
 * trimmed text and formatted dates. A row that fails to map is written to the console and skipped,
 * while a failing page query ends paging and the rows collected so far are returned. The
 * queue-based overload throws for this report type.
 */
using System;
using System.Data;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using System.Linq;
using RabbitMQ.Client;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    /// <summary>
    /// Implements IExportarRelatorioPorTipoService under the key "birthdays"; only the
    /// DataTable-returning Exportar does any work.
    /// </summary>
    public class ExportarRelatorioAniversariantesService : BaseService, IExportarRelatorioPorTipoService
    {
        private readonly IMembroClienteService _membroClienteService;
        public ExportarRelatorioAniversariantesService(IMembroClienteService membroClienteService)
        {
            _membroClienteService = membroClienteService;
        }

        /// <summary>
        /// Key that identifies this exporter among IExportarRelatorioPorTipoService
        /// implementations.
        /// </summary>
        public string Tipo => "birthdays";

        public DataTable Exportar(ExportarRelatorioPostgreSql exportar)
        {
            // Columns are added without a type, so DataTable gives them the string type and stores
            // the boolean values assigned below as text.
            var tabela = new DataTable();
            tabela.Columns.Add("Firstname");
            tabela.Columns.Add("Lastname");
            tabela.Columns.Add("CompanyName");
            tabela.Columns.Add("CnpjCompany");
            tabela.Columns.Add("Document");
            tabela.Columns.Add("Birthdate");
            tabela.Columns.Add("Sex");
            tabela.Columns.Add("Email");
            tabela.Columns.Add("Telephone");
            tabela.Columns.Add("Cellphone");
            tabela.Columns.Add("Address");
            tabela.Columns.Add("Number");
            tabela.Columns.Add("Complement");
            tabela.Columns.Add("City");
            tabela.Columns.Add("District");
            tabela.Columns.Add("State");
            tabela.Columns.Add("ZipCode");
            tabela.Columns.Add("Active");
            tabela.Columns.Add("IAcceptRegulation");
            tabela.Columns.Add("IAgreeToReceiveSms");
            tabela.Columns.Add("IAgreeToReceiveEmail");
            tabela.Columns.Add("DateRegister");
            tabela.Columns.Add("AccountManager");

            #region Preenche Tabela

            // Offset into the birthday list, advanced by the page size after each page.
            var index = 0;

            // Exits only when a page comes back empty or when the page query throws.
            while (true)
            {
                try
                {
                    // Asks for at most 100 records starting at index, with DataNascimento set to
                    // the current Brasília time as the filter. An exception here, including one
                    // raised by the MembroPaiId validation inside ListarAniversariantes, is caught
                    // by the outer handler and ends paging.
                    var birthdays = _membroClienteService.ListarAniversariantes(new MembroClientePostgreSql
                    {
                        MembroPaiId = exportar.MembroPaiId,
                        DataNascimento = Util.DataHoraBrasilia,
                        Limit = 100,
                        Offset = index
                    });

                    foreach (var birthday in birthdays)
                    {
                        // Per-row handler: a record whose mapping throws is logged and skipped, so
                        // the remaining rows still reach the report.
                        try
                        {
                            var row = tabela.NewRow();
                            row["Firstname"] = birthday.PrimeiroNome?.Trim();
                            row["Lastname"] = birthday.Sobrenome?.Trim();
                            row["CompanyName"] = birthday.RazaoSocial?.Trim();
                            row["CnpjCompany"] = birthday.Cnpj?.Trim();
                            row["Document"] = birthday.Documento?.Trim();
                            // Uses the day/month/year pattern; a null birth date becomes an empty
                            // string.
                            row["Birthdate"] = birthday.DataNascimento.HasValue ? birthday.DataNascimento.Value.ToString("dd/MM/yyyy") : "";
                            // Any Sexo other than Masculino or Feminino, including an unset value,
                            // is shown as "Não informado".
                            row["Sex"] = birthday.Sexo == SettingsEnum.Sexo.Masculino ? "Masculino" : birthday.Sexo == SettingsEnum.Sexo.Feminino ? "Feminino" : "Não informado";
                            row["Email"] = birthday.Email?.Trim();
                            row["Telephone"] = birthday.Telefone?.Trim();
                            row["Cellphone"] = birthday.Celular?.Trim();
                            row["Address"] = birthday.Logradouro?.Trim();
                            row["Number"] = birthday.Numero?.Trim();
                            row["Complement"] = birthday.Complemento?.Trim();
                            row["City"] = birthday.Cidade?.Trim();
                            row["District"] = birthday.Bairro?.Trim();
                            row["State"] = birthday.Uf?.Trim();
                            row["ZipCode"] = birthday.Cep?.Trim();
                            row["Active"] = birthday.Ativo;
                            row["IAcceptRegulation"] = birthday.AceitoRegulamento;
                            row["IAgreeToReceiveSms"] = birthday.AceitoReceberSMS;
                            row["IAgreeToReceiveEmail"] = birthday.AceitoReceberEmail;
                            // DataCadastro is read without a null check and formatted with the
                            // time to the minute.
                            row["DateRegister"] = birthday.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                            row["AccountManager"] = birthday.ResponsavelCadastro?.Trim();

                            tabela.Rows.Add(row);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }

                    // The offset advances before the empty check, giving offsets 0, 100, 200 and
                    // so on. A final partial page, such as 37 records at offset 200, is followed
                    // by one more query at offset 300, which returns nothing and ends the loop.
                    index += 100;
                    Console.WriteLine($"{index}");
                    if (!birthdays.Any()) break;
                }
                catch (Exception ex)
                {
                    // A failing page query is logged and paging stops; rows already added are
                    // still returned.
                    Console.WriteLine(ex.Message);
                    break;
                }
            }

            #endregion

            return tabela;
        }

        /// <summary>
        /// Queue-publishing overload that the interface requires; this report type does not support
        /// it.
        /// </summary>
        public void Exportar(ExportarRelatorioPostgreSql exportar, IModel channel, string queue)
        {
            throw new NotSupportedException();
        }
    }
}
