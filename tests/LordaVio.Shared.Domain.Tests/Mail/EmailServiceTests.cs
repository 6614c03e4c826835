/*
 * Tests EmailService with a mocked repository. EnviarEmail is expected to fill the template's
 * placeholders from the model, and the messages are read back through TestEnvironment.MailsTo and
 * decoded with Corpo. ListarDadosParaEnvioEmail should pick the shop's row out of the repository's
 * rows and build the logo and domain addresses from the url_cdn and url_site environment values.
 * It should also rewrite old logo addresses in the content and give empty data when there is no
 * row. Assunto and Corpo decode the subject and body of a raw .eml message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Domain.Tests.Support;
using LordaVio.Shared.Packages.Common.Mail;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    public class EmailServiceTests
    {
        private readonly Mock<IEmailRepository> _emailRepository = new Mock<IEmailRepository>();
        private readonly Guid _lojaId = Guid.NewGuid();

        private EmailService Servico() => new EmailService(_emailRepository.Object, new PreparaEmailService());

        [Fact]
        public void EnviarEmail_WritesEachMessageFilledFromItsModelToThePickupFolder()
        {
            // The GUID in each address lets Single find only this run's message.
            var clientes = new[] { ("Ana", $"ana-{Guid.NewGuid():N}@cliente.test", "120"), ("Bruno", $"bruno-{Guid.NewGuid():N}@cliente.test", "45") };

            foreach (var (nome, email, pontos) in clientes)
            {
                Servico().EnviarEmail(new SendDefaultModels
                {
                    To = email, ToName = nome, Subject = $"Seu saldo, {nome}", From = "fidelidade@aurora.test", TextFrom = "Loja Aurora",
                    StoreName = "Loja Aurora", Points = pontos, Type = "saldo-de-pontos", StoreId = _lojaId.ToString(),
                    Template = "<p>Olá %nome%, você tem %pontos% pontos na %loja%.</p>"
                });
            }

            foreach (var (nome, email, pontos) in clientes)
            {
                var mensagem = Assert.Single(TestEnvironment.MailsTo(email));
                // Decoded first, because the body may be quoted-printable or base64.
                Assert.Contains($"Olá {nome}, você tem {pontos} pontos na Loja Aurora.", Corpo(mensagem));
                // The mail type and shop id are expected as custom headers.
                Assert.Contains("X-Mail-Type: saldo-de-pontos", mensagem);
                Assert.Contains($"X-Store-Id: {_lojaId}", mensagem);
                Assert.Contains("From: \"Loja Aurora\" <fidelidade@aurora.test>", mensagem);
            }
        }

        /// <summary>
        /// The domain wins when set. Otherwise the partner subdomain is used, unless it is the
        /// placeholder address, in which case "/" plus the shop name is used. With no values at
        /// all, "?admin" is used. The relative results sit under url_site.
        /// </summary>
        [Theory]
        [InlineData("https://aurora.test", "https://sub.aurora.test", "aurora", "https://aurora.test")]
        [InlineData(null, "https://sub.aurora.test", "aurora", "https://sub.aurora.test")]
        [InlineData(null, "https://nomedasualoja.parceiro.test", "aurora", "/aurora")]
        [InlineData(null, null, null, "?admin")]
        public void ListarDadosParaEnvioEmail_FillsTheShopsLogoContactBodyAndDomain(string dominio, string subdominio, string minhaLoja, string esperado)
        {
            CdnArquivos.Publicar();
            // The second row belongs to another shop and must be ignored.
            _emailRepository.Setup(x => x.ListarDadosParaEnvioEmail(_lojaId)).Returns(new List<object>
            {
                new { MembroPaiId = _lojaId, RazaoSocial = "Loja Aurora", Logo = "aurora.png", Celular = "11 99999-0000", Contato = "", Dominio = dominio, SubdominioParceiro = subdominio, MinhaLoja = minhaLoja },
                new { MembroPaiId = Guid.NewGuid(), RazaoSocial = "Outra", Logo = "", Celular = "", Contato = "", Dominio = "", SubdominioParceiro = "", MinhaLoja = "" }
            });

            var dados = Servico().ListarDadosParaEnvioEmail(_lojaId);

            Assert.Equal("Loja Aurora", dados.RazaoSocial);
            Assert.Equal($"{Environment.GetEnvironmentVariable("url_cdn")}files/production/{_lojaId}/logo/aurora.png", dados.Logo);
            Assert.Equal("11 99999-0000", dados.Contato);
            Assert.Equal(CdnArquivos.TemplatePadrao, dados.Corpo);
            // Expected values that are not absolute are prefixed with url_site.
            Assert.Equal(esperado.StartsWith("http") ? esperado : Environment.GetEnvironmentVariable("url_site") + esperado, dados.Dominio);
        }

        [Fact]
        public void ListarDadosParaEnvioEmail_PointsTheOldLogoAddressesOfTheContentAtTheShopsCdnFolder()
        {
            CdnArquivos.Publicar();
            // The content has two old logo addresses, one with a double slash before content.
            _emailRepository.Setup(x => x.ListarDadosParaEnvioEmail(_lojaId, 3)).Returns(new List<object>
            {
                new { MembroPaiId = _lojaId, Conteudo = "<img src='https://lordavio.com/content/logo/a.png'><img src='https://lordavio.com//content/logo/b.png'>" }
            });

            var dados = Servico().ListarDadosParaEnvioEmail(_lojaId, 3);

            var pasta = $"{Environment.GetEnvironmentVariable("url_cdn")}files/production/{_lojaId}/logo/";
            // Both addresses now point at this shop's logo folder on the CDN.
            Assert.Equal($"<img src='{pasta}a.png'><img src='{pasta}b.png'>", dados.Conteudo);
            Assert.Equal(CdnArquivos.TemplatePadrao, dados.Corpo);
        }

        [Fact]
        public void ListarDadosParaEnvioEmail_GivesEmptyDataForAShopWithoutData()
        {
            _emailRepository.Setup(x => x.ListarDadosParaEnvioEmail(_lojaId)).Returns(new List<object>());

            var dados = Servico().ListarDadosParaEnvioEmail(_lojaId);

            // No row gives default values: an empty id, and a null name and body.
            Assert.Equal((Guid.Empty, null, null), (dados.MembroPaiId, dados.RazaoSocial, dados.Corpo));
        }

        /// <summary>The decoded subject of an .eml file.</summary>
        internal static string Assunto(string eml)
        {
            // Takes the Subject header together with its folded continuation lines, which start
            // with a space or tab; Multiline lets ^ match at any line start.
            var cabecalho = System.Text.RegularExpressions.Regex.Match(eml, @"^Subject: (.*(\r\n[ \t].*)*)", System.Text.RegularExpressions.RegexOptions.Multiline).Groups[1].Value;
            // UTF-8 B-encoded words; each is decoded separately and the results are joined with
            // nothing between them.
            var partes = System.Text.RegularExpressions.Regex.Matches(cabecalho, @"=\?utf-8\?B\?([^?]*)\?=", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // A subject with no encoded words is returned as raw, trimmed text.
            return partes.Count == 0 ? cabecalho.Trim() : string.Concat(partes.Select(p => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(p.Groups[1].Value))));
        }

        /// <summary>The decoded body of an .eml file (quoted-printable or base64).</summary>
        internal static string Corpo(string eml)
        {
            // Headers end at the first blank line.
            var inicio = eml.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
            var corpo = eml.Substring(inicio).Trim();
            // The base64 line breaks are joined before decoding, since FromBase64String needs a
            // continuous string.
            if (eml.Contains("Content-Transfer-Encoding: base64"))
                return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(corpo.Split("\r\n"))));

            var bytes = new List<byte>();
            // Soft line breaks are removed first, so they never turn into bytes.
            var texto = corpo.Replace("=\r\n", "");
            for (var i = 0; i < texto.Length; i++)
            {
                // "=XX" becomes one byte; for example "=C3=A9" gives bytes C3 and A9. An '='
                // within the last two characters is kept as literal text.
                if (texto[i] == '=' && i + 2 < texto.Length)
                {
                    bytes.Add(Convert.ToByte(texto.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                    bytes.AddRange(System.Text.Encoding.UTF8.GetBytes(texto[i].ToString()));
            }
            // Decoding all the bytes at once rejoins multi-byte characters that were split across
            // several escapes, as C3 A9 becomes "é".
            return System.Text.Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
