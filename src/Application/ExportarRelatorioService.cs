/*
 * Turns report-export requests into Excel files, uploads them to S3 and emails the download link
 * to the store. Solicitar stores a request. Exportar reads the pending requests and picks a
 * per-type exporter for each by matching its Tipo. It writes the returned data to a local xlsx,
 * uploads it through Adicionar, deletes the local copy, fills the report email template, sends it
 * through SendMais and deactivates the request with the repository's Remover. ExportarFila gives
 * each request and a shared RabbitMQ channel to its exporter and then drains that store's queue.
 * ExportarPositiva runs the customized-points export for one store on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using LordaVio.Shared.Data.Aws.S3.Models;
using LordaVio.Shared.Data.RabbitMq;
using Newtonsoft.Json;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application
{
    public class ExportarRelatorioService : BaseService, IExportarRelatorioService
    {
        private readonly ILojaService _lojaService;
        private readonly IRabbitMqService _rabbitMqService;
        private readonly IPreparaEmailService _preparaEmailService;
        private readonly IS3Service _s3Service;
        private readonly IExportarRelatorioRepository _exportarRelatorioRepository;
        /// <summary>
        /// Every registered per-type exporter; a request is served by the first whose Tipo equals
        /// the request's lowercased type, so two exporters sharing a Tipo means only the first is
        /// used.
        /// </summary>
        private readonly IEnumerable<IExportarRelatorioPorTipoService> _exportarRelatorioPorTipoService;
        public ExportarRelatorioService(IS3Service s3Service, IExportarRelatorioRepository exportarRelatorioRepository, ILojaService lojaService, IEnumerable<IExportarRelatorioPorTipoService> exportarRelatorioPorTipoService, IPreparaEmailService preparaEmailService, IRabbitMqService rabbitMqService)
        {
            _s3Service = s3Service;
            _exportarRelatorioRepository = exportarRelatorioRepository;
            _exportarRelatorioPorTipoService = exportarRelatorioPorTipoService;
            _preparaEmailService = preparaEmailService;
            _lojaService = lojaService;
            _rabbitMqService = rabbitMqService;
            _setCallingAssembly();
        }

        /// <summary>
        /// Rejects a blank Type or an empty StoreId with an exception before anything is stored,
        /// then saves the request as an active row for the repository to list later.
        /// </summary>
        public void Solicitar(ExportarRelatorioViewModel exportar)
        {
            if (string.IsNullOrWhiteSpace(exportar.Type) || exportar.StoreId == default)
            {
                throw new Exception("Informe o Id da Loja e o Tipo de relatório que deseja exportar");
            }

            _exportarRelatorioRepository.Adicionar(new ExportarRelatorioPostgreSql
            {
                Ativo = true,
                MembroPaiId = exportar.StoreId,
                ResponsavelCadastro = exportar.AccountManager,
                Tipo = exportar.Type
            });
        }

        /// <summary>
        /// Processes requests in sequence and shares one email object across them, so per-request
        /// fields are overwritten on each pass.
        /// </summary>
        public void Exportar()
        {
            // The aws_path_s3 value is used as a local staging directory; it is created on demand
            // so ExcelHelper has somewhere to write before the upload.
            var path = RManager.GetEnvironmentVariable("aws_path_s3");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // SES credentials come from the SendMais settings file, and the same settings object
            // is passed again when the email is sent.
            var file = SendMais.GetFileSetings;
            var email = _preparaEmailService.Relatorio();
            // Keeps the untouched template so each request can start from it; the placeholders are
            // replaced in place below.
            var bodyTmp = email.Body;
            email.UsernameSes = file.Settings.Username;
            email.PasswordSes = file.Settings.Password;
            email.RegionSes = file.Settings.Region;

            var exportar = _exportarRelatorioRepository.Listar();
            // With nothing pending the method returns here, after the directory and email setup
            // have already run.
            if (!exportar.Any())
            {
                return;
            }

            foreach (var item in exportar)
            {
                try
                {
                    // Strips a "|suffix" from the stored type, e.g. "emails|42" becomes "emails",
                    // so a row that was tagged with its Id on deactivation still maps to an
                    // exporter and a label.
                    item.Tipo = !string.IsNullOrWhiteSpace(item.Tipo) && item.Tipo.Contains("|") ? item.Tipo?.Split('|')?[0] : item.Tipo;
                    var service = _exportarRelatorioPorTipoService.FirstOrDefault(x => x.Tipo == item.Tipo?.Split('|')?[0]?.ToLowerCase());

                    if (service == null)
                    {
                        // Requests whose type has no exporter are skipped and left untouched.
                        continue;
                    }

                    var dt = service.Exportar(item);
                    // Builds the S3 key as store id, type and a hyphen-free GUID, e.g.
                    // "{storeId}/emails/3f2a…9c.xlsx"; the local path is the staging directory
                    // plus that key with no separator added, so the configured directory needs a
                    // trailing separator.
                    var fileUrlS3 = $"{item.MembroPaiId}/{item.Tipo}/{Guid.NewGuid().ToString().Replace("-", "")}.xlsx";
                    var filePath = path + fileUrlS3;
                    // The sheet is labelled with the current Brasília time formatted as
                    // dd_MM_yyyy_HH_mm.
                    ExcelHelper.Export(dt, filePath, Util.DataHoraBrasilia.ToString("dd_MM_yyyy_HH_mm"));

                    var upload = Adicionar(filePath, fileUrlS3);
                    // The local copy is removed once the upload call has returned, whether or not
                    // the store is found next.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }

                    var loja = _lojaService.ObterPorId(item.MembroPaiId);

                    // When the store no longer exists the file stays uploaded, but the request is
                    // deactivated and tagged with its Id without sending any email.
                    if (loja == null)
                    {
                        item.ResponsavelAlteracao = "void exportar(exportarrelatorioviewmodel exportar)";
                        item.DataAlteracao = Util.DataHoraBrasilia;
                        item.Ativo = false;
                        item.Tipo = $"{item.Tipo}|{item.Id}";
                        _exportarRelatorioRepository.Remover(item);
                        continue;
                    }

                    // Uses the already stripped type, so the label lookup sees e.g. "emails"
                    // rather than "emails|42".
                    var type = Tipo(item.Tipo);

                    // Restores the saved template first; otherwise the second request would find
                    // its placeholders already replaced with the first store's link and name.
                    email.Body = bodyTmp;
                    email.Subject = "Relatório de " + type;
                    email.Title = email.Subject;
                    email.ToName = loja.RazaoSocial.ToTitleCase();
                    email.StoreName = loja.RazaoSocial.ToTitleCase();
                    email.To = loja.Usuario;
                    email.Body = email.Body.Replace("%link%", upload.Url);
                    email.Body = email.Body.Replace("%nome%", loja.RazaoSocial.ToTitleCase());
                    email.Body = email.Body.Replace("%nome-relatorio%", type);
                    email.Template = email.Body;
                    email.Content = email.Body;
                    // The same filled text is set as body, template and content before sending.
                    SendMais.SendRawClient(email, file);
                    item.ResponsavelAlteracao = "void exportar(exportarrelatorioviewmodel exportar)";
                    item.DataAlteracao = Util.DataHoraBrasilia;
                    item.Ativo = false;
                    // Appends "|Id" to the type while deactivating; the split at the start of the
                    // loop removes such a suffix if the row is read again.
                    item.Tipo = $"{item.Tipo}|{item.Id}";
                    _exportarRelatorioRepository.Remover(item);

                    Console.WriteLine($"{loja.RazaoSocial} - {item.Id}");
                }
                catch (Exception er)
                {
                    // Any failure stops the loop, so later requests are not processed in this
                    // call.
                    throw er;
                }
            }
        }

        /// <summary>
        /// Shares one RabbitMQ connection and channel across all requests; both are disposed when
        /// the method returns.
        /// </summary>
        public void ExportarFila()
        {
            var path = RManager.GetEnvironmentVariable("aws_path_s3");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var file = SendMais.GetFileSetings;
            var email = _preparaEmailService.Relatorio();
            var bodyTmp = email.Body;
            email.UsernameSes = file.Settings.Username;
            email.PasswordSes = file.Settings.Password;
            email.RegionSes = file.Settings.Region;

            var exportar = _exportarRelatorioRepository.Listar();
            if (!exportar.Any())
            {
                return;
            }

            var rabbitConnectionViewModel = _rabbitMqService.RabbitConnectionViewModel($"exportar - {_applicacao}", _versao);
            using var conn = _rabbitMqService.GetConnection(rabbitConnectionViewModel);
            using var channel = conn.CreateModel();
            foreach (var item in exportar)
            {
                try
                {
                    // Each exporter here receives a fixed Limit of 1000.
                    item.Limit = 1000;
                    // Unlike Exportar, the type is not split on '|' and there is no null check, so
                    // a type with no exporter raises an exception that the catch rethrows. The
                    // queue name is built from the upper-cased type and the store id.
                    _exportarRelatorioPorTipoService.FirstOrDefault(x => x.Tipo == item.Tipo.ToLowerCase()).Exportar(item, channel, rabbitConnectionViewModel.QueueCustomizada($"{item.Tipo.ToUpperCase()}-{item.MembroPaiId}"));

                    var fileUrlS3 = $"{item.MembroPaiId}/{item.Tipo}/{Guid.NewGuid().ToString().Replace("-", "")}.xlsx";
                    var filePath = path + fileUrlS3;

                    // Keeps calling Receive on the same per-store queue until it returns an empty
                    // batch.
                    while (_rabbitMqService.Receive<IEnumerable<object>>(channel, new SendRabbitMq
                    {
                        Queue = rabbitConnectionViewModel.QueueCustomizada($"{item.Tipo.ToUpperCase()}-{item.MembroPaiId}")
                    }).Any())
                    { }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
        }

        /// <summary>
        /// Builds an unsaved customized-points request from the arguments instead of reading one
        /// from the repository, then follows the same export, upload and email steps as Exportar.
        /// </summary>
        public void ExportarPositiva(string responsavelCadastro, Guid membroPaiId, long limit)
        {
            var path = RManager.GetEnvironmentVariable("aws_path_s3");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var file = SendMais.GetFileSetings;
            var email = _preparaEmailService.Relatorio();
            var bodyTmp = email.Body;
            email.UsernameSes = file.Settings.Username;
            email.PasswordSes = file.Settings.Password;
            email.RegionSes = file.Settings.Region;
            var exportar = new ExportarRelatorioPostgreSql
            {
                ResponsavelCadastro = responsavelCadastro,
                Limit = limit,
                MembroPaiId = membroPaiId,
                Tipo = "customized-points",
            };
            try
            {
                // FirstOrDefault is dereferenced directly, so this needs an exporter registered
                // for "customized-points".
                var dt = _exportarRelatorioPorTipoService.FirstOrDefault(x => x.Tipo == "customized-points").Exportar(exportar);
                var fileUrlS3 = $"{exportar.MembroPaiId}/{exportar.Tipo}/{Guid.NewGuid().ToString().Replace("-", "")}.xlsx";
                var filePath = path + fileUrlS3;
                ExcelHelper.Export(dt, filePath, Util.DataHoraBrasilia.ToString("dd_MM_yyyy_HH_mm"));

                var upload = Adicionar(filePath, fileUrlS3);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                var loja = _lojaService.ObterPorId(exportar.MembroPaiId);

                if (loja == null)
                {
                    // A missing store is an error here, raised after the file has already been
                    // uploaded.
                    throw new Exception("loja não encontrada");
                }

                var type = Tipo(exportar.Tipo);

                email.Body = bodyTmp;
                email.Subject = "Relatório de " + type;
                email.Title = email.Subject;
                email.ToName = loja.RazaoSocial.ToTitleCase();
                email.StoreName = loja.RazaoSocial.ToTitleCase();
                // The email goes to a fixed address rather than to the store's user.
                email.To = "relatorio@empresa.example";
                email.Body = email.Body.Replace("%link%", upload.Url);
                email.Body = email.Body.Replace("%nome%", loja.RazaoSocial.ToTitleCase());
                email.Body = email.Body.Replace("%nome-relatorio%", type);
                email.Template = email.Body;
                email.Content = email.Body;
                SendMais.SendRawClient(email, file);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Maps a request type to the Portuguese label used in the subject and body; the comparison
        /// is on the lowercased type, e.g. "Birthdays" gives "Aniversariantes", and any unlisted
        /// type falls back to "Lojas".
        /// </summary>
        private string Tipo(string type)
        {
            var v = "Lojas";
            if (type.ToLowerCase().Equals("emails"))
            {
                v = "E-mails";
            }
            else if (type.ToLowerCase().Equals("redeemed-coupons"))
            {
                v = "Cupoms resgatados";
            }
            else if (type.ToLowerCase().Equals("birthdays"))
            {
                v = "Aniversariantes";
            }
            else if (type.ToLowerCase().Equals("reedem"))
            {
                v = "Resgates";
            }
            else if (type.ToLowerCase().Equals("points"))
            {
                v = "Pontos";
            }
            else if (type.ToLowerCase().Equals("nps"))
            {
                v = "Pesquisa NPS";
            }
            else if (type.ToLowerCase().Equals("photo"))
            {
                v = "Fotos";
            }
            else if (type.ToLowerCase().Equals("testimony"))
            {
                v = "Depoimentos";
            }
            else if (type.ToLowerCase().Equals("coupons"))
            {
                v = "Cupoms";
            }
            else if (type.ToLowerCase().Equals("indication"))
            {
                v = "Indicações";
            }
            else if (type.ToLowerCase().Equals("award"))
            {
                v = "Prêmios";
            }
            else if (type.ToLowerCase().Equals("client-all"))
            {
                v = "Clientes";
            }
            else if (type.ToLowerCase().Equals("customized-points"))
            {
                v = "Pontos (relatório customizado)";
            }

            return v;
        }

        /// <summary>
        /// Uploads the local file to a fixed bucket under the given key; the returned model's Url
        /// becomes the %link% in the email.
        /// </summary>
        private S3ViewModel Adicionar(string filePath, string key)
        {
            return _s3Service.Adicionar(new FilePostModel
            {
                BucketName = "upload.example",
                FilePath = filePath,
                Key = key
            });
        }
    }
}
