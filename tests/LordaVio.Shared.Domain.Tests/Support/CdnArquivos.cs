using System;
using System.Collections.Generic;
using System.IO;
using LordaVio.Shared.Packages.Common.Cdns.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;

namespace LordaVio.Shared.Domain.Tests.Support
{
    /// <summary>
    /// The company's templates as the CDN serves them (published once through the CDN stand-in), and reading back
    /// what a service published there. Each key is published once, so test classes sharing a template never race.
    /// </summary>
    public static class CdnArquivos
    {
        private const string Email = "files/production/full/template/email/";
        private const string Usa = "files/production/full/template/usa/";

        public const string TemplatePadrao = "<html><body>%html%<footer>%loja% | %contato% | %ano%</footer>%html-nps%</body></html>";
        public const string TemplatePadraoUsa = "<html lang='en'><body>%html%<footer>%loja%</footer>%html-nps%</body></html>";
        public const string NpsPadrao = "<div class='nps'>De 0 a 10, recomendaria %loja%?</div>";
        public const string NpsPadraoUsa = "<div class='nps'>From 0 to 10, would you recommend %loja%?</div>";
        public const string BemVindoPadrao = "<p>Bem-vindo %nome%, você ganhou %pontos% %nome-pontos%</p>";
        public const string BemVindoPadraoUsa = "<p>Welcome %nome%, you got %pontos% %nome-pontos%</p>";

        private static readonly Dictionary<string, string> Publicados = new Dictionary<string, string>
        {
            { Email + "template-padrao-2020.html", TemplatePadrao },
            { Usa + "template-padrao-2020-usa.html", TemplatePadraoUsa },
            { Email + "nps-padrao-v2.html", NpsPadrao },
            { Usa + "nps-padrao-v2-usa.html", NpsPadraoUsa },
            { Email + "bem-vindo-padrao-v2.html", BemVindoPadrao },
            { Usa + "bem-vindo-padrao-v2-usa.html", BemVindoPadraoUsa },
            { Email + "esqueci-senha-v2.html", "<p>Olá %nome%,</p> <a href=\"https://painel.lordavio.test/nova-senha/%token-senha%\">nova senha</a>" },
            { Email + "template-report.html", "<p>Ola %nome%, seu relatorio de %nome-relatorio%: <a href=\"%link%\">baixar</a></p>" },
            { Email + "dashboard-diario.html", "<h1>Dashboard diário</h1> <p>%total%</p>" },
            { Email + "template-report-acoes-diarias-interno.html", "<h1>Ações diárias</h1> <p>%nome%: %total%</p>%html%" },
            { Email + "template-bem-vindo-loja.html", "<p>Olá %nome%, acesse o painel: %link%</p>" },
            { Email + "template-convite-comunidade.html", "<section>%html%</section>" }
        };

        /// <summary>
        /// Runs once, before the first use of the class, so each key is posted once. Calling the
        /// empty Publicar() is enough to trigger it.
        /// </summary>
        static CdnArquivos()
        {
            var cdn = new CdnsClient();
            foreach (var arquivo in Publicados)
            {
                // Everything before the last '/' is the folder; a key without '/' makes Substring
                // throw.
                var pasta = arquivo.Key.Substring(0, arquivo.Key.LastIndexOf('/'));
                // "template-padrao-2020.html" gives the name "template-padrao-2020" and the
                // extension ".html", dot included.
                var nome = Path.GetFileNameWithoutExtension(arquivo.Key);
                cdn.Post(new CdnsModels { Path = pasta, Name = nome, Extension = Path.GetExtension(arquivo.Key), Content = arquivo.Value });
            }
        }

        /// <summary>Makes sure the company's templates are on the CDN.</summary>
        public static void Publicar()
        {
        }

        /// <summary>Publishes a file of the test's own (a key no other test uses).</summary>
        public static void Publicar(string chave, string conteudo)
        {
            // Same split as the static constructor, so the key must contain a '/'.
            var pasta = chave.Substring(0, chave.LastIndexOf('/'));
            new CdnsClient().Post(new CdnsModels { Path = pasta, Name = Path.GetFileNameWithoutExtension(chave), Extension = Path.GetExtension(chave), Content = conteudo });
        }

        /// <summary>The text the CDN serves under the key, null when there is none.</summary>
        public static string Ler(string chave) => Util.GetHtmlByUrl(Environment.GetEnvironmentVariable("url_cdn") + chave);

        /// <summary>The text of a redirect link's base64 token (the links written into the mails).</summary>
        public static string Token(string link) => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(link.Substring(link.IndexOf("token=", StringComparison.Ordinal) + 6)));
    }
}
