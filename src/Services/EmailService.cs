/*
 * Loads a store's email data from the repository, fills in defaults for logo, contact, domain and
 * the HTML template, and sends loyalty-program emails through SendMais. Both
 * ListarDadosParaEnvioEmail overloads round-trip the repository result through JSON into a list of
 * DadosParaEnvioEmail and keep only the first entry. They return an empty object when nothing
 * comes back or any step throws. The two report and redemption senders call the one-argument
 * overload, build a view model, let IPreparaEmailService render it, then add the sender and
 * settings credentials before sending.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class EmailService : IEmailService
    {
        private readonly IEmailRepository _emailRepository;
        private readonly IPreparaEmailService _preparaEmailService;

        public EmailService(IEmailRepository emailRepository, IPreparaEmailService preparaEmailService)
        {
            _emailRepository = emailRepository;
            _preparaEmailService = preparaEmailService;
        }

        /// <summary>
        /// Variant keyed by a type code: besides the template, it rewrites logo links inside
        /// Conteudo to this store's CDN folder.
        /// </summary>
        public DadosParaEnvioEmail ListarDadosParaEnvioEmail(Guid membroPaiId, int tipo)
        {
            // The repository result is untyped, so serializing and deserializing it maps it onto
            // DadosParaEnvioEmail by property name.
            var objetoRetorno = _emailRepository.ListarDadosParaEnvioEmail(membroPaiId, tipo);
            var retorno = new DadosParaEnvioEmail();

            // Callers never get null back; a missing result yields a new, empty
            // DadosParaEnvioEmail.
            if (objetoRetorno is null)
            {
                return retorno;
            }

            // Any exception, including Any throwing when the JSON deserializes to null, is
            // swallowed and the empty object is returned.
            try
            {
                var json = JsonConvert.SerializeObject(objetoRetorno);
                var resultado = JsonConvert.DeserializeObject<IList<DadosParaEnvioEmail>>(json);

                if (!resultado.Any())
                {
                    return retorno;
                }

                var primeiro = resultado?.FirstOrDefault();

                // The default HTML template is fetched by URL on every call and stored in Corpo.
                primeiro.Corpo = Util.GetHtmlByUrl(Settings.TemplateEmailPadrao);

                if (!string.IsNullOrWhiteSpace(primeiro.Conteudo))
                {
                    primeiro.Conteudo = primeiro.Conteudo;
                    // Two variants of the old logo prefix, with and without a doubled slash, are
                    // each replaced. For example, the prefix followed by a.png becomes url_cdn +
                    // files/production/<membroPaiId>/logo/a.png.
                    primeiro.Conteudo = primeiro.Conteudo.Replace("https://lordavio.com//content/logo/", $"{RManager.GetEnvironmentVariable("url_cdn")}" + "files/production/" + $"{membroPaiId}" + "/logo/");
                    primeiro.Conteudo = primeiro.Conteudo.Replace("https://lordavio.com/content/logo/", $"{RManager.GetEnvironmentVariable("url_cdn")}" + "files/production/" + $"{membroPaiId}" + "/logo/");
                }

                retorno = primeiro;
            }
            catch
            {
                // ignored
            }

            return retorno;
        }

        /// <summary>
        /// Store-level variant used by the senders below: it resolves logo, contact and a usable
        /// site domain.
        /// </summary>
        public DadosParaEnvioEmail ListarDadosParaEnvioEmail(Guid membroPaiId)
        {
            var objetoRetorno = _emailRepository.ListarDadosParaEnvioEmail(membroPaiId);
            var retorno = new DadosParaEnvioEmail();

            if (objetoRetorno is null)
            {
                return retorno;
            }

            try
            {
                var json = JsonConvert.SerializeObject(objetoRetorno);
                var resultado = JsonConvert.DeserializeObject<IList<DadosParaEnvioEmail>>(json);

                if (!resultado.Any())
                {
                    return retorno;
                }

                var primeiro = resultado?.FirstOrDefault();

                // An empty logo name falls back to Settings.SemLogo. Otherwise it becomes a full
                // CDN path under the store's logo folder.
                primeiro.Logo = string.IsNullOrWhiteSpace(primeiro.Logo) ? Settings.SemLogo : Settings.File.CaminhoVirtualCdnFull(membroPaiId, "logo", primeiro.Logo);
                // An empty Contato falls back to the mobile number in Celular.
                primeiro.Contato = !string.IsNullOrWhiteSpace(primeiro.Contato) ? primeiro.Contato : primeiro.Celular;

                // A partner subdomain containing this fixed text is cleared so the domain fallback
                // below skips it. This must run before Dominio is resolved.
                if (!string.IsNullOrWhiteSpace(primeiro.SubdominioParceiro) && primeiro.SubdominioParceiro.Contains("nomedasualoja"))
                {
                    primeiro.SubdominioParceiro = null;
                }

                primeiro.Corpo = Util.GetHtmlByUrl(Settings.TemplateEmailPadrao);
                // Dominio resolves in this order: the store's own domain, the partner subdomain,
                // the MinhaLoja URL, then the admin site URL. For example, an empty Dominio with a
                // cleared subdomain and MinhaLoja "x" gives Settings.UrlMinhaLoja("x").
                primeiro.Dominio = !string.IsNullOrWhiteSpace(primeiro.Dominio) ? primeiro.Dominio : !string.IsNullOrWhiteSpace(primeiro.SubdominioParceiro) ? primeiro.SubdominioParceiro : !string.IsNullOrWhiteSpace(primeiro.MinhaLoja) ? Settings.UrlMinhaLoja(primeiro.MinhaLoja) : Settings.UrlSiteQuery("admin");

                retorno = primeiro;
            }
            catch
            {
                // ignored
            }

            return retorno;
        }

        /// <summary>
        /// Sends a report message styled as a store message and rendered by
        /// MensagemFidelidadeAntigo.
        /// </summary>
        public void EnviarEmailRelatorio(Guid membroPaiId, string primeiroNome, string titulo, string mensagem, string email)
        {
            var fileSetings = SendMais.GetFileSetings;
            // If the lookup failed, the returned object is empty, so Website is just the utm query
            // and the other store fields are unset.
            var dadosParaEnvioEmail = ListarDadosParaEnvioEmail(membroPaiId);
            var modelEmail = new AprovarResgateAntigoViewModel()
            {
                Contact = dadosParaEnvioEmail.Contato,
                Logo = dadosParaEnvioEmail.Logo,
                StoreId = dadosParaEnvioEmail.MembroPaiId.ToString(),
                From = dadosParaEnvioEmail.Email,
                Type = "mensagem-loja",
                TextFrom = dadosParaEnvioEmail.RazaoSocial,
                StoreName = dadosParaEnvioEmail.RazaoSocial,
                Website = $"{dadosParaEnvioEmail.Dominio}?utm_campaign=fidelizar-fidelidade",
                Unsubscribe = Settings.UrlDescadastrar(dadosParaEnvioEmail.MembroPaiId, email),
                WebsiteVisible = dadosParaEnvioEmail.Dominio,
                Subject = titulo,
                To = email,
                ToName = Util.ToTitleCase(primeiroNome),
                Title = titulo,
                Message = mensagem
            };

            var dados = _preparaEmailService.MensagemFidelidadeAntigo(modelEmail);

            // The rendered Body is copied into both Template and Content before sending.
            dados.Template = dados.Body;
            dados.Content = dados.Body;
            // An empty sender falls back to the configured default From address.
            dados.From = string.IsNullOrWhiteSpace(dados.From) ? Settings.SendGrid.EmailFromClientesFelizes : dados.From;
            // Credentials and region come from the same file settings that are passed to
            // SendRawClient.
            dados.UsernameSes = fileSetings.Settings.Username;
            dados.PasswordSes = fileSetings.Settings.Password;
            dados.RegionSes = fileSetings.Settings.Region;

            SendMais.SendRawClient(dados, fileSetings, 1000);
        }

        /// <summary>
        /// Same flow as EnviarEmailRelatorio, but with Type "MessageLoja" and rendering through
        /// MensagemLojaFidelidadeAntigo.
        /// </summary>
        public void EnviarEmailResgateProduto(Guid membroPaiId, string primeiroNome, string titulo, string mensagem, string email)
        {
            var fileSetings = SendMais.GetFileSetings;
            var dadosParaEnvioEmail = ListarDadosParaEnvioEmail(membroPaiId);
            var modelEmail = new AprovarResgateAntigoViewModel()
            {
                Contact = dadosParaEnvioEmail.Contato,
                Logo = dadosParaEnvioEmail.Logo,
                StoreId = dadosParaEnvioEmail.MembroPaiId.ToString(),
                From = dadosParaEnvioEmail.Email,
                Type = "MessageLoja",
                TextFrom = dadosParaEnvioEmail.RazaoSocial,
                StoreName = dadosParaEnvioEmail.RazaoSocial,
                Website = $"{dadosParaEnvioEmail.Dominio}?utm_campaign=fidelizar-fidelidade",
                Unsubscribe = Settings.UrlDescadastrar(dadosParaEnvioEmail.MembroPaiId, email),
                WebsiteVisible = dadosParaEnvioEmail.Dominio,
                Subject = titulo,
                To = email,
                ToName = Util.ToTitleCase(primeiroNome),
                Title = titulo,
                Message = mensagem
            };

            var dados = _preparaEmailService.MensagemLojaFidelidadeAntigo(modelEmail);

            dados.Template = dados.Body;
            dados.Content = dados.Body;
            dados.From = string.IsNullOrWhiteSpace(dados.From) ? Settings.SendGrid.EmailFromClientesFelizes : dados.From;
            dados.UsernameSes = fileSetings.Settings.Username;
            dados.PasswordSes = fileSetings.Settings.Password;
            dados.RegionSes = fileSetings.Settings.Region;

            SendMais.SendRawClient(dados, fileSetings, 1000);
        }

        /// <summary>
        /// Sends a prepared model as is: no default sender, template copy or credential fields are
        /// set here.
        /// </summary>
        public void EnviarEmail(SendDefaultModels email)
        {
            var fileSetings = SendMais.GetFileSetings;
            SendMais.SendRawClient(email, fileSetings, 1000);
        }
    }
}
