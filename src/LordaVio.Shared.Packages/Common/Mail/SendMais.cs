/*
 * Turns a SendDefaultModels into a MailMessage and sends it through an SmtpClient configured from
 * environment variables. SendRawClient is the entry point and may sleep first. Mensagem builds the
 * message: sender fallback, subject, body through Corpo and Campos, headers and attachments.
 * Cliente builds a client for either a pickup folder or an SMTP server, and both objects are
 * disposed after the single Send. GetFileSetings and GetFileSetingsOne build a fresh settings
 * object on each access; nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Packages.Common.Mail
{
    /// <summary>
    /// Sends e-mail over SMTP. The account comes from the environment: smtp_host, smtp_port (587), smtp_enable_ssl (true),
    /// smtp_username, smtp_password, smtp_region, smtp_from (sender when the message names none) and smtp_pickup_directory
    /// (when set, each message is written there as an .eml file instead). GetFileSetingsOne reads the same names with the
    /// prefix smtp_one_, each falling back to its smtp_ value.
    /// </summary>
    public static class SendMais
    {
        private const string Prefixo = "smtp_";
        private const string PrefixoOne = "smtp_one_";

        /// <summary>
        /// Each get reads the environment again, so a changed variable takes effect on the next
        /// send.
        /// </summary>
        public static FileSettingsModels GetFileSetings => Ler(Prefixo);

        public static FileSettingsModels GetFileSetingsOne => Ler(PrefixoOne);

        /// <summary>Waits <paramref name="delay"/> milliseconds (to keep under the server's sending rate), then sends the message.</summary>
        public static void SendRawClient(SendDefaultModels model, FileSettingsModels fileSettings, int delay = 0)
        {
            // Zero or a negative value skips the wait; the sleep blocks the calling thread.
            if (delay > 0)
            {
                Thread.Sleep(delay);
            }

            var settings = fileSettings.Settings;

            // Disposing the message also releases the attachment files it opened.
            using (var message = Mensagem(model, settings))
            using (var client = Cliente(model, settings))
            {
                client.Send(message);
            }
        }

        private static MailMessage Mensagem(SendDefaultModels model, MailSettingsModels settings)
        {
            // A blank model sender falls back to the account's sender; if both are blank, the send
            // stops here, before any client is created.
            var from = string.IsNullOrWhiteSpace(model.From) ? settings.From : model.From;
            if (string.IsNullOrWhiteSpace(from))
            {
                throw new InvalidOperationException("E-mail sem remetente: informe From ou a variável smtp_from");
            }

            var message = new MailMessage
            {
                From = new MailAddress(from, model.TextFrom),
                Subject = string.IsNullOrWhiteSpace(model.Subject) ? model.Title : model.Subject,
                SubjectEncoding = Encoding.UTF8,
                Body = Corpo(model),
                BodyEncoding = Encoding.UTF8,
                // a template is an HTML page even when the caller left IsHtml unset
                IsBodyHtml = model.IsHtml || !string.IsNullOrWhiteSpace(model.Template)
            };

            // MailAddress throws on a null or empty To, so To is required.
            message.To.Add(new MailAddress(model.To, model.ToName));

            if (!string.IsNullOrWhiteSpace(model.Unsubscribe))
            {
                // The header value is the Unsubscribe address wrapped in angle brackets, as the
                // header's syntax expects.
                message.Headers.Add("List-Unsubscribe", $"<{model.Unsubscribe}>");
            }

            Cabecalho(message, "X-Mail-Type", model.Type);
            Cabecalho(message, "X-Store-Id", model.StoreId);
            Cabecalho(message, "X-Member-Id", model.MemberId);

            foreach (var arquivo in model.Attachments ?? new List<string>(0))
            {
                message.Attachments.Add(new Attachment(arquivo));
            }

            return message;
        }

        /// <summary>The first of Template, Body and Content that has text, with its placeholders filled from the model.</summary>
        private static string Corpo(SendDefaultModels model)
        {
            // Whitespace-only Template or Body counts as empty and falls through to the next. For
            // example, with Template blank, Body "<p>%nome%</p>" and ToName "Cliente", the result
            // is "<p>Cliente</p>".
            var html = !string.IsNullOrWhiteSpace(model.Template) ? model.Template
                : !string.IsNullOrWhiteSpace(model.Body) ? model.Body
                : model.Content ?? string.Empty;

            foreach (var campo in Campos(model))
            {
                // Replace is ordinal and case-sensitive, so %Nome% stays as written; a null value
                // erases its placeholder instead of leaving it in the mail.
                html = html.Replace(campo.Key, campo.Value ?? string.Empty);
            }

            return html;
        }

        private static Dictionary<string, string> Campos(SendDefaultModels model)
        {
            // Keys are the exact placeholder texts a template must contain, percent signs
            // included.
            return new Dictionary<string, string>
            {
                { "%html%", model.Message },
                { "%html-nps%", model.HtmlNps },
                { "%nome%", model.ToName },
                { "%para%", model.To },
                { "%loja%", model.StoreName },
                { "%logo%", model.Logo },
                { "%contato%", model.Contact },
                { "%website%", model.Website },
                { "%website-visivel%", model.WebsiteVisible },
                { "%descadastrar%", model.Unsubscribe },
                { "%pontos%", model.Points },
                { "%saldo%", model.Points },
                { "%nome-programa%", model.ProgramName },
                { "%nome-pontos%", model.PointsName },
                { "%nome-botao%", model.ButtonName },
                { "%cor-botao%", model.ColorButtonPoints },
                { "%background-botao%", model.BackgroundButtonPoints }
            };
        }

        private static void Cabecalho(MailMessage message, string nome, string valor)
        {
            // A blank value adds no header at all rather than an empty one.
            if (!string.IsNullOrWhiteSpace(valor))
            {
                message.Headers.Add(nome, valor);
            }
        }

        private static SmtpClient Cliente(SendDefaultModels model, MailSettingsModels settings)
        {
            var client = new SmtpClient();

            // A pickup folder takes precedence: host, port, SSL and credentials are ignored, and
            // nothing goes over the network.
            if (!string.IsNullOrWhiteSpace(settings.PickupDirectory))
            {
                // A relative path resolves against the process's current directory;
                // CreateDirectory does nothing if the folder already exists.
                var pasta = Path.GetFullPath(settings.PickupDirectory);
                Directory.CreateDirectory(pasta);
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = pasta;
                return client;
            }

            client.Host = settings.Host;
            client.Port = settings.Port;
            client.EnableSsl = settings.EnableSsl;

            var username = string.IsNullOrWhiteSpace(model.UsernameSes) ? settings.Username : model.UsernameSes;
            var password = string.IsNullOrWhiteSpace(model.PasswordSes) ? settings.Password : model.PasswordSes;
            // Without a username the client sends no credentials at all.
            if (!string.IsNullOrWhiteSpace(username))
            {
                client.Credentials = new NetworkCredential(username, password);
            }

            return client;
        }

        private static FileSettingsModels Ler(string prefixo)
        {
            return new FileSettingsModels
            {
                Settings = new MailSettingsModels
                {
                    Host = Variavel(prefixo, "host"),
                    Port = int.TryParse(Variavel(prefixo, "port"), out var port) ? port : 587,
                    EnableSsl = !string.Equals(Variavel(prefixo, "enable_ssl"), "false", StringComparison.OrdinalIgnoreCase),
                    Username = Variavel(prefixo, "username"),
                    Password = Variavel(prefixo, "password"),
                    Region = Variavel(prefixo, "region"),
                    From = Variavel(prefixo, "from"),
                    PickupDirectory = Variavel(prefixo, "pickup_directory")
                }
            };
        }

        private static string Variavel(string prefixo, string nome)
        {
            // For smtp_one_host the lookup tries smtp_one_host, then smtp_host; with the plain
            // prefix both tries read the same name. Returns null when neither is set.
            return RManager.GetEnvironmentVariable(prefixo + nome) ?? RManager.GetEnvironmentVariable(Prefixo + nome);
        }
    }
}
