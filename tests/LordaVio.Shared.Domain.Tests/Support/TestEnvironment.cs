using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LordaVio.Shared.Domain.Tests.Support
{
    /// <summary>
    /// The settings a deployment reads from its environment, pointed at this machine before any test runs:
    /// e-mail goes to a pickup folder, files to temp folders, RabbitMQ to the local broker.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "lordavio-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string MailFolder = Path.Combine(Root, "mail");

        [ModuleInitializer]
        internal static void Initialize()
        {
            Directory.CreateDirectory(MailFolder);
            Set("smtp_pickup_directory", MailFolder);
            Set("smtp_from", "naoresponda@lordavio.test");
            Set("url_cdn", "https://cdn.lordavio.test/");
            Set("cdn_local", Path.Combine(Root, "cdn"));
            Set("aws_s3_local", Path.Combine(Root, "s3"));
            Set("aws_path_s3", Path.Combine(Root, "reports") + Path.DirectorySeparatorChar);
            Set("path_report", Path.Combine(Root, "reports") + Path.DirectorySeparatorChar);
            Set("lordaviorabbitmqprod", "amqp://guest:guest@127.0.0.1:5672/");
            Set("lordaviorabbitmqprod-log", "amqp://guest:guest@127.0.0.1:5672/");
            Set("Jwt-ChaveSecreta", "chave-secreta-dos-testes-com-mais-de-32-caracteres");
            Set("Jwt-EmissorDoToken", "lordavio-tests");
            Set("Jwt-DestinatarioDoToken", "lordavio-tests");
            Set("Jwt-DiasParaExpirar", "1");
        }

        private static void Set(string name, string value)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)))
                Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>The .eml files written to the pickup folder for one recipient.</summary>
        public static List<string> MailsTo(string address)
            => Directory.GetFiles(MailFolder, "*.eml")
                .Select(File.ReadAllText)
                .Where(x => x.Contains(address, StringComparison.OrdinalIgnoreCase))
                .ToList();
    }
}
