/*
 * Lists email send logs for a membroPaiId and keeps a per-membroPaiId JSON summary of them on the
 * CDN. Every Listar call first runs SalvarDashboard, which fetches the stored summary. Only when
 * the summary is missing or older than 48 hours does it rebuild it through AdicionarDashboard,
 * which pages through all logs, counts them by Tipo patterns and posts the result.
 * ListarParaCliente pages through Listar, looks up the member for each opened log and exports
 * email, document and name to a spreadsheet. Migrar and Adicionar pass straight to the repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Services
{
    public class LogEnvioEmailService : BaseService, ILogEnvioEmailService
    {
        readonly ILogEnvioEmailRepository _logEnvioEmailRepository;
        /// <summary>
        /// Used only by ListarParaCliente, to fetch Document and Name for each opened log's email.
        /// </summary>
        readonly IMembroClienteOldService _membroClienteService;

        public LogEnvioEmailService(ILogEnvioEmailRepository logEnvioEmailRepository, IMembroClienteOldService membroClienteService) 
        {
            _logEnvioEmailRepository = logEnvioEmailRepository;
            _membroClienteService = membroClienteService;
        }

        public async Task Adicionar(LogEnvioEmail obj)
        {
            await _logEnvioEmailRepository.Adicionar(obj).ConfigureAwait(false);
        }

        public void Migrar()
        {
            _logEnvioEmailRepository.Migrar();
        }

        /// <summary>
        /// The dashboard check runs before the query on every call, so each page request may also
        /// fetch a URL and, when the summary is stale, page through all of this membroPaiId's logs.
        /// A blank or whitespace email selects the overload without an email filter.
        /// </summary>
        public IEnumerable<LogEnvioEmail> Listar(string membroPaiId, string email, int offset, int limit)
        {
            SalvarDashboard(membroPaiId);

            if (string.IsNullOrWhiteSpace(email))
                return _logEnvioEmailRepository.Listar(membroPaiId, offset, limit);

            return _logEnvioEmailRepository.Listar(membroPaiId, email, offset, limit);
        }

        private void SalvarDashboard(string membroPaiId)
        {
            // Guid.Parse throws FormatException when membroPaiId is not a Guid, so a malformed id
            // fails here before any log is read. An empty download is treated the same as having
            // no summary.
            var urlContent = Util.GetHtmlByUrl(Settings.UrlPluginNameFileVirtual("fidelizar/dashboard/mail-send", Guid.Parse(membroPaiId), "json"));
            LogEnvioEmailDashboard content = string.IsNullOrEmpty(urlContent) ? null : JsonConvert.DeserializeObject<LogEnvioEmailDashboard>(urlContent);
            if (content != null)
            {
                // A fresh summary is kept. With UpdateAt 30 hours old, UpdateAt plus 48 hours is
                // still ahead of now and the method returns. At 49 hours old it falls through and
                // the summary is rebuilt.
                if (content.UpdateAt.AddHours(48) >= DateTime.Now) return;
            }

            AdicionarDashboard(membroPaiId);
        }

        /// <summary>
        /// Builds the export from logs where Aberto is true, one row per log with Email plus the
        /// member's Document and Name. The result is written to relatorioclicks.xlsx under the
        /// report folder.
        /// </summary>
        public void ListarParaCliente(string membroPaiId)
        {
            var continuar = false;
            var nameRelatorioClick = "relatorioclicks.xlsx";
            var caminhoArquivoRelatorioClick = Settings.File.CaminhoFisicoReport() + nameRelatorioClick;
            var offset = 0;
            var list = ExcelHelper.CreateTable<LogEnvioEmail>();
            // autoFaker collects the rows from every page before anything is handed to
            // ExcelHelper.
            IList<LogEnvioEmail> autoFaker = new List<LogEnvioEmail>(0);

            do
            {
                var logsClicados = Listar(membroPaiId, "", offset, 1000).ToList();
                // Whether to continue is decided before filtering on Aberto, so a page with rows
                // but none opened still moves on, and only an empty page ends the loop. With 2300
                // logs, offsets 0, 1000 and 2000 return rows and offset 3000 returns none, so
                // Listar runs four times.
                var possuiRegistros = logsClicados.Any();

                logsClicados = logsClicados.Where(x => x.Aberto).ToList();

                foreach (var log in logsClicados)
                {
                    // There is one member lookup per opened log, keyed by the log's own
                    // MembroPaiId and Email. Repeated emails in the logs produce repeated rows.
                    var membro = _membroClienteService.ObterPorEmail(log.MembroPaiId, log.Email, _language);
                    autoFaker.Add(new LogEnvioEmail { Email = log.Email, Documento = membro.Document, Nome = membro.Name });
                }

                offset += 1000;
                continuar = possuiRegistros;
            } while (continuar);

            // The collected rows are handed to ExcelHelper together with the table built from
            // LogEnvioEmail. The table is then exported to the file path under the name Relatorio.
            ExcelHelper.FromDataTable(list, autoFaker);

            ExcelHelper.Export(list, caminhoArquivoRelatorioClick, "Relatorio");
        }

        /// <summary>
        /// Rebuilds the summary from scratch: it reads every log for membroPaiId in pages of 500,
        /// computes the totals and posts them as JSON named after membroPaiId. Any exception is
        /// written to the console and swallowed, so Listar still returns, and a missing or stale
        /// summary is rebuilt again on the next call.
        /// </summary>
        private void AdicionarDashboard(string membroPaiId)
        {
            try
            {
                var conti = false;
                var offsetFor = 0;
                var list = new List<LogEnvioEmail>();
                do
                {
                    var rowsOut = _logEnvioEmailRepository.Listar(membroPaiId, offsetFor, 500);

                    list.AddRange(rowsOut);

                    Console.WriteLine(list.Count());

                    offsetFor += 500;
                    // The loop ends on the first empty page, so the last repository call returns
                    // nothing. With 1200 logs the offsets are 0, 500, 1000 and 1500.
                    conti = rowsOut.Any();
                } while (conti);

                // Each total counts logs whose Tipo contains any of its substrings, so the
                // categories overlap. For example, a Tipo of enviarsaldodepontos counts in
                // TotalBalance and also in TotalOthers through the enviar pattern. Within a list,
                // shorter patterns subsume longer ones, as enviarfelizani does for every
                // enviarfeliz entry.
                var totalSendBirthday = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) &&
                        (x.Tipo.Contains("enviarfelizaniversaria") ||
                         x.Tipo.Contains("enviarfelizaniversariantesco") ||
                         x.Tipo.Contains("open-enviarfelizaniversariantes") ||
                         x.Tipo.Contains("enviarfelizaniversariantescompontos") ||
                         x.Tipo.Contains("enviarfelizaniversariantes") ||
                         x.Tipo.Contains("open-aniversariantes-do-dia") ||
                         x.Tipo.Contains("aniversariantes-do-dia") ||
                         x.Tipo.Contains("enviarfelizani")
                ));

                var totalSendBalance = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) &&
                        (x.Tipo.Contains("fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("open-fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("enviarsaldodepontos") ||
                         x.Tipo.Contains("nps-enviarsaldodepontos") ||
                         x.Tipo.Contains("nps-enviarsaldodepontos¬e=0") ||
                         x.Tipo.Contains("fidelizar-nps-saldo-de-ponto") ||
                         x.Tipo.Contains("bcra-fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("open-enviarsaldodepontos") ||
                         x.Tipo.Contains("enviarsaldod") ||
                         x.Tipo.Contains("envioemailpontuacao")
                ));

                // Feeds TotalNps. Since fidelizar-nps is in this list, any Tipo containing it is
                // counted here, and the balance list above shares several patterns, so one log can
                // raise both totals.
                var totalSendBalanceIni = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) &&
                        (x.Tipo.Contains("fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("open-fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("nps-enviarsaldodepontos") ||
                         x.Tipo.Contains("nps-enviarsaldodepontos¬e=0") ||
                         x.Tipo.Contains("fidelizar-nps-saldo-de-ponto") ||
                         x.Tipo.Contains("bcra-fidelizar-nps-saldo-de-pontos") ||
                         x.Tipo.Contains("fidelizar-nps-s") ||
                         x.Tipo.Contains("fidelizar-nps-") ||
                         x.Tipo.Contains("fidelizar-nps-sa") ||
                         x.Tipo.Contains("fidelizar-nps")
                ));

                var totalSendWelcome = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) &&
                        (x.Tipo.Contains("enviaremailbemvind") ||
                         x.Tipo.Contains("enviaremailbem") ||
                         x.Tipo.Contains("enviaremailbemvindo") ||
                         x.Tipo.Contains("open-enviaremailbemvindoloja") ||
                         x.Tipo.Contains("enviaremailbemvindoloja") ||
                         x.Tipo.Contains("open-enviaremailbemvindo") ||
                         x.Tipo.Contains("enviaremailbemvindoafiliado") ||
                         x.Tipo.Contains("enviaremailb")
                ));

                // Contains is case-sensitive here, so a Tipo such as IndicarAmigo is not counted.
                var totalSendIndicator = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) && x.Tipo.Contains("indicaramigo"));

                var totalSendOthers = list.Count(x => !string.IsNullOrWhiteSpace(x.Tipo) &&
                        (x.Tipo.Contains("suporte") ||
                         x.Tipo.Contains("sdiavis-sssalpzrfptnaeroaeo") ||
                         x.Tipo.Contains("osylsklvotlhtjwgwnh") ||
                         x.Tipo.Contains("enviarsetftsntnonat") ||
                         x.Tipo.Contains("open-faivbefzbvycfzivaeb") ||
                         x.Tipo.Contains("mtasvvnlvaerpdizrspvaro") ||
                         x.Tipo.Contains("xwawhwytm-neh-fqcew-qm-irpmju") ||
                         x.Tipo.Contains("vaevdbebzvtb") ||
                         x.Tipo.Contains("czdytlsnu-sdf-yukev-vn-hzyrcf") ||
                         x.Tipo.Contains("dcvdxhcol-lji-phhle-dh-cyinya") ||
                         x.Tipo.Contains("eelbryaru-fse-kgxpb-mx-pamjgt") ||
                         x.Tipo.Contains("env") ||
                         x.Tipo.Contains("enviarderbvzblzfdimaate") ||
                         x.Tipo.Contains("fidelizar-") ||
                         x.Tipo.Contains("open-message-upgrade-plan") ||
                         x.Tipo.Contains("faivbfzbvyefftbgf") ||
                         x.Tipo.Contains("open-relatorio-leads") ||
                         x.Tipo.Contains("enviar") ||
                         x.Tipo.Contains("open-recuperar-senha") ||
                         x.Tipo.Contains("message") ||
                         x.Tipo.Contains("relatorio-semanal") ||
                         x.Tipo.Contains("esquecisenha") ||
                         x.Tipo.Contains("faivbeafyvmbavifefbevbagff") ||
                         x.Tipo.Contains("%tipo%") ||
                         x.Tipo.Contains("svqryvmne-acf") ||
                         x.Tipo.Contains("test-send") ||
                         x.Tipo.Contains("faivbeafyvmbavifefbevbagff") ||
                         x.Tipo.Contains("open-esquecisenha") ||
                         x.Tipo.Contains("open-") ||
                         x.Tipo.Contains("esquecisenhaaffiliate") ||
                         x.Tipo.Contains("faivbefzbvycfzivaeb") ||
                         x.Tipo.Contains("open-test-send") ||
                         x.Tipo.Contains("esquecisenha") ||
                         x.Tipo.Contains("acf-raivnefnyqbqrcbagbf") ||
                         x.Tipo.Contains("faivbefbyebefcbagbf") ||
                         x.Tipo.Contains("svqryvmne-acf-fnyqb-qr-cbagbf") ||
                         x.Tipo.Contains("open-relatorio-semanal") ||
                         x.Tipo.Contains("messageloja") ||
                         x.Tipo.Contains("acf-faivbefbyebefcbagbf") ||
                         x.Tipo.Contains("envioemailresgate") ||
                         x.Tipo.Contains("avefyvmbe-acf-fbyeb-ef-cbagbf") ||
                         x.Tipo.Contains("open-messageloja")
                ));

                // TotalOpen and TotalSend split every log by Disparo, so together they equal
                // TotalEmail. UpdateAt is the value SalvarDashboard checks against the 48-hour
                // window.
                var logEnvioEmailDashboard = new LogEnvioEmailDashboard
                {
                    UpdateAt = Util.DataHoraBrasilia,
                    StoreId = membroPaiId,
                    TotalEmail = list.Count(),
                    TotalOpen = list.Count(x => !x.Disparo),
                    TotalSend = list.Count(x => x.Disparo),
                    TotalBirthday = totalSendBirthday,
                    TotalBalance = totalSendBalance,
                    TotalWelcome = totalSendWelcome,
                    TotalIndicator = totalSendIndicator,
                    TotalOthers = totalSendOthers,
                    TotalNps = totalSendBalanceIni
                };

                // Posted under the same plugin path string, membroPaiId name and json extension
                // that SalvarDashboard passes when it reads the summary back.
                _cdnsClient.Post(new Packages.Common.Models.CdnsModels
                {
                    Name = membroPaiId,
                    Path = Settings.File.CaminhoVirtualCdnPlugin("fidelizar/dashboard/mail-send"),
                    Extension = "json",
                    Content = JsonConvert.SerializeObject(logEnvioEmailDashboard)
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
