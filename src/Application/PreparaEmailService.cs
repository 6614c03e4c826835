/*
 * Builds SendDefaultModels email payloads from HTML templates and holds no fields of its own. Some
 * methods download a fixed template by URL through Util.GetHtmlByUrl and Util.MinifyStyle, then
 * set a handful of fields. The loyalty methods (BemVindo, Resgate, SaldoDePontos,
 * FelizAniversario, Indicacao) take their template, rules, integration and store from the model
 * and follow one pipeline. They choose the Portuguese or USA variant, insert the content into the
 * shell, and fill store and program placeholders with string.Replace. They then call
 * LinkRedirecionamento, LinkAbertura, LinkCancelamento and ConteudoNps to swap link placeholders
 * for tokenised redirect URLs, with EmailDe, EmailContato and Utm picking addresses and the
 * tracked site link. Nothing here sends mail; every method only returns the filled model.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Every method is synchronous, and any template download happens inline through
    /// Util.GetHtmlByUrl, so the call waits on that fetch before any placeholder is filled.
    /// </summary>
    public class PreparaEmailService : IPreparaEmailService
    {
        /// <summary>
        /// Both settings properties read SendMais again on every access rather than caching a
        /// value; nothing else in this class reads them.
        /// </summary>
        public FileSettingsModels FileSettings => SendMais.GetFileSetings;
        public FileSettingsModels FileSettingsOne => SendMais.GetFileSetingsOne;
        /// <summary>
        /// Fetches the store welcome template and replaces %link% with the url_painel_novo
        /// environment value and %nome% with the store's RazaoSocial. It returns the same string as
        /// Template, Body and Content. To and Username both hold the store's Usuario, and Password
        /// carries Util.DecryptOne applied to the stored Senha.
        /// </summary>
        public SendDefaultModels BemVindoLoja(BemVindoLojaPreparaEmailViewModel model)
        {
            // The ver query value is DateTime.Now.Ticks, so every call requests a distinct URL;
            // among the other CDN fetches in this class only ConviteComunidade does the same.
            var template = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/template-bem-vindo-loja.html?ver={DateTime.Now.Ticks}";
            // Minification runs before the replacements below, so the placeholders are searched
            // for in the minified text.
            var template2 = Util.MinifyStyle(Util.GetHtmlByUrl(template));
            template2 = template2.Replace("%link%", RManager.GetEnvironmentVariable("url_painel_novo"));
            template2 = template2.Replace("%nome%", model.Loja.RazaoSocial);
            var type = "bem-vindo-loja";
            return new SendDefaultModels
            {
                Contact ="",
                Logo = "",
                StoreId = "",
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = RManager.GetEnvironmentVariable("from_bem_vindo_loja"),
                StoreName = model.Loja.RazaoSocial,
                WebsiteVisible ="",
                Website ="",
                Unsubscribe ="",
                Template = template2,
                Body = template2,
                Content = template2,
                MemberId ="",
                Subject = model.Assunto,
                ProgramName ="",
                IsHtml = true,
                HtmlNps ="",
                Attachments = new List<string>(),
                Password = Util.DecryptOne(model.Loja.Senha),
                Points = "",
                Title = model.Assunto,
                To = model.Loja.Usuario,
                ToName = model.Loja.RazaoSocial,
                Username = model.Loja.Usuario
            };
        }
        /// <summary>
        /// Inserts the caller's Mensagem verbatim into the %html% slot of the invitation template.
        /// The sender address and display name come from environment variables rather than
        /// Settings, StoreName reuses the subject, and To and ToName come from the model.
        /// </summary>
        public SendDefaultModels ConviteComunidade(ComunidadePreparaEmailViewModel model)
        {
            var template = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/template-convite-comunidade.html?ver={DateTime.Now.Ticks}";
            var template2 = Util.MinifyStyle(Util.GetHtmlByUrl(template));
            template2 = template2.Replace("%html%", model.Mensagem);
            var type = "convite-comunidade";
            return new SendDefaultModels
            {
                Contact ="",
                Logo = "",
                StoreId = "",
                From = RManager.GetEnvironmentVariable("url-comunidade-email"),
                Type = type,
                TextFrom = RManager.GetEnvironmentVariable("url-comunidade-email-from"),
                StoreName = model.Assunto,
                WebsiteVisible ="",
                Website ="",
                Unsubscribe ="",
                Template = template2,
                Body = template2,
                Content = template2,
                MemberId ="",
                Subject = model.Assunto,
                ProgramName ="",
                IsHtml = true,
                HtmlNps ="",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = model.Assunto,
                To = model.Email,
                ToName = model.Nome,
                Username = ""
            };
        }
        /// <summary>
        /// Returns the report template with no placeholder replaced and no ver value in the URL.
        /// To, ToName, Subject and Title are empty strings, so this method does not set the
        /// recipient or the subject.
        /// </summary>
        public SendDefaultModels Relatorio()
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/template-report.html"));
            var type = "report-send";
            return new SendDefaultModels
            {
                Contact ="",
                Logo = "",
                StoreId = "",
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = "LordaVio No-reply",
                StoreName ="",
                WebsiteVisible ="",
                Website ="",
                Unsubscribe ="",
                Template = template,
                Body = template,
                Content = template,
                MemberId ="",
                Subject ="",
                ProgramName ="",
                IsHtml = true,
                HtmlNps ="",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title ="",
                To ="",
                ToName = "",
                Username = ""
            };
        }
        /// <summary>
        /// Uses the default template URL from Settings with no placeholder replacement and copies
        /// sender, store name, subject and recipient from the model. Properties not listed here,
        /// such as Type, Contact and Password, keep whatever SendDefaultModels gives them by
        /// default.
        /// </summary>
        public SendDefaultModels Mensagem(PreparaEmailMessageViewModel model)
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl(Settings.TemplateEmailPadrao));
            return new SendDefaultModels
            {
                Logo = Settings.UrlLogoPadrao,
                From = model.From,
                TextFrom = model.TextFrom,
                StoreName = model.StoreName,
                Template = template,
                Body = template,
                Content = template,
                Subject = model.Assunto,
                IsHtml = true,
                Attachments = new List<string>(),
                Title = model.Assunto,
                To = model.Email,
                ToName = model.Nome
            };
        }
        /// <summary>
        /// Works like Relatorio for the internal daily-actions report: the template is fetched
        /// without a ver value and left unfilled, while name, subject and recipient all come from
        /// model.AcoesDiarias.
        /// </summary>
        public SendDefaultModels AcoesDiarias(PreparaEmailViewModel model)
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/template-report-acoes-diarias-interno.html"));
            var type = "report-acoes-diarias-interno";
            return new SendDefaultModels
            {
                Contact ="",
                Logo = "",
                StoreId = "",
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = "LordaVio No-reply",
                StoreName = model.AcoesDiarias.Nome,
                WebsiteVisible ="",
                Website ="",
                Unsubscribe ="",
                Template = template,
                Body = template,
                Content = template,
                MemberId ="",
                Subject = model.AcoesDiarias.Assunto,
                ProgramName ="",
                IsHtml = true,
                HtmlNps ="",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = model.AcoesDiarias.Assunto,
                To = model.AcoesDiarias.Email,
                ToName = model.AcoesDiarias.Nome,
                Username = ""
            };
        }
        /// <summary>
        /// Fetches the daily dashboard template unfilled. Only subject and recipient come from
        /// model.ReportDiario, and ToName stays empty.
        /// </summary>
        public SendDefaultModels ReportDiario(PreparaEmailViewModel model)
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/dashboard-diario.html"));
            var type = "report-diario";
            return new SendDefaultModels
            {
                Contact ="",
                Logo = "",
                StoreId = "",
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = "LordaVio No-reply",
                StoreName ="",
                WebsiteVisible ="",
                Website ="",
                Unsubscribe ="",
                Template = template,
                Body = template,
                Content = template,
                MemberId ="",
                Subject = model.ReportDiario.Assunto,
                ProgramName ="",
                IsHtml = true,
                HtmlNps ="",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = model.ReportDiario.Assunto,
                To = model.ReportDiario.Email,
                ToName = "",
                Username = ""
            };
        }
        /// <summary>
        /// Fetches a message template from a fixed absolute URL rather than from url_cdn and copies
        /// sender, store, recipient, title and Message from obj unchanged. IsHtml and Attachments
        /// are not set here. WebsiteVisible falls back to Website when it is blank: WebsiteVisible
        /// "" with Website "loja.com" yields "loja.com".
        /// </summary>
        public SendDefaultModels MensagemFidelidadeAntigo(AprovarResgateAntigoViewModel obj)
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl("https://lordavio.com/email/8-temp_lordavio_mensagem.html"));
            return new SendDefaultModels
            {
                Template = template,
                Body = template,
                Content = template,
                From = obj.From,
                TextFrom = obj.TextFrom,
                Subject = obj.Subject,
                Logo = obj.Logo,
                Type = obj.Type,
                StoreName = obj.StoreName,
                StoreId = obj.StoreId,
                Website = obj.Website,
                WebsiteVisible = string.IsNullOrWhiteSpace(obj.WebsiteVisible) ? obj.Website : obj.WebsiteVisible,
                To = obj.To,
                Unsubscribe = obj.Unsubscribe,
                Contact = obj.Contact,
                ToName = obj.ToName,
                Title = obj.Title,
                Message = obj.Message
            };
        }

        /// <summary>
        /// Uses the same field mapping as MensagemFidelidadeAntigo, including the WebsiteVisible
        /// fallback to Website, but fetches the store-facing message template from its own fixed
        /// URL.
        /// </summary>
        public SendDefaultModels MensagemLojaFidelidadeAntigo(AprovarResgateAntigoViewModel obj)
        {
            var template = Util.MinifyStyle(Util.GetHtmlByUrl("https://lordavio.com/email/13-lordavio_mensagem_loja.html"));
            return new SendDefaultModels
            {
                Template = template,
                Body = template,
                Content = template,
                From = obj.From,
                TextFrom = obj.TextFrom,
                Subject = obj.Subject,
                Logo = obj.Logo,
                Type = obj.Type,
                StoreName = obj.StoreName,
                StoreId = obj.StoreId,
                Website = obj.Website,
                WebsiteVisible = string.IsNullOrWhiteSpace(obj.WebsiteVisible) ? obj.Website : obj.WebsiteVisible,
                To = obj.To,
                Unsubscribe = obj.Unsubscribe,
                Contact = obj.Contact,
                ToName = obj.ToName,
                Title = obj.Title,
                Message = obj.Message
            };
        }

        /// <summary>
        /// Builds the password-reset email for an atendente. The esqueci-senha-v2 template gets
        /// %nome% and %token-senha% replaced, the default logo from Settings is used, and the
        /// atendente Id fills both StoreId and MemberId.
        /// </summary>
        public SendDefaultModels EsqueciSenhaAtentende(PreparaEmailViewModel model)
        {
            // model.EsqueciSenha.Atendente must be non-null, because its Nome, Id and Email are
            // read below without null checks.
            var atendente = model.EsqueciSenha.Atendente;
            var template = Util.MinifyStyle(Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/esqueci-senha-v2.html"));
            template = template.Replace("%nome%", atendente.Nome);
            // The token is inserted exactly as given; EsqueciSenha fills the same template with
            // the same placeholder pair.
            template = template.Replace("%token-senha%", model.EsqueciSenha.Token);

            var type = "esqueci-senha";
            return new SendDefaultModels
            {
                Contact = "",
                Logo = Settings.UrlLogoPadrao,
                StoreId = atendente.Id.ToString(),
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = "LordaVio No-reply",
                StoreName = atendente.Nome,
                WebsiteVisible = "",
                Website = "",
                Unsubscribe = "",
                Template = template,
                Body = template,
                Content = template,
                MemberId = atendente.Id.ToString(),
                Subject = model.EsqueciSenha.Assunto,
                ProgramName = "",
                IsHtml = true,
                HtmlNps = "",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = model.EsqueciSenha.Assunto,
                To = atendente.Email,
                ToName = atendente.Nome,
                Username = ""
            };
        }
        /// <summary>
        /// Builds the same reset email as EsqueciSenhaAtentende but addresses it to a loja. The
        /// greeting and ToName use PrimeiroNome, the store's own Logo and RazaoSocial fill the
        /// branding fields, and loja.Id is sent as both StoreId and MemberId.
        /// </summary>
        public SendDefaultModels EsqueciSenha(PreparaEmailViewModel model)
        {
            var loja = model.EsqueciSenha.Loja;
            var template = Util.MinifyStyle(Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/template/email/esqueci-senha-v2.html"));
            template = template.Replace("%nome%", loja.PrimeiroNome);
            template = template.Replace("%token-senha%", model.EsqueciSenha.Token);

            var type = "esqueci-senha";
            return new SendDefaultModels
            {
                Contact = "",
                Logo = loja.Logo,
                StoreId = loja.Id.ToString(),
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = type,
                TextFrom = "LordaVio No-reply",
                StoreName = loja.RazaoSocial,
                WebsiteVisible = "",
                Website = "",
                Unsubscribe = "",
                Template = template,
                Body = template,
                Content = template,
                MemberId = loja.Id.ToString(),
                Subject = model.EsqueciSenha.Assunto,
                ProgramName = "",
                IsHtml = true,
                HtmlNps = "",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = model.EsqueciSenha.Assunto,
                To = loja.Email,
                ToName = loja.PrimeiroNome,
                Username = ""
            };
        }
        /// <summary>
        /// Renders the loyalty welcome email from the rules, template, integration, store and
        /// member carried in model.BemVindo. It throws when the template is inactive; otherwise it
        /// returns the filled text only as Body and leaves Template and Content null.
        /// </summary>
        public SendDefaultModels BemVindo(PreparaEmailViewModel model)
        {
            var regra = model.BemVindo.Regra;
            var template = model.BemVindo.Template;
            var integracao = model.BemVindo.Integracao;
            var loja = model.BemVindo.Loja;
            var membroCliente = model.BemVindo.Membro;

            // An inactive template stops the method with a plain Exception before any
            // substitution, so no partly built model is returned.
            if (!template.Ativo) throw new Exception("Template de e-mail inativo");

            // Picks the first active extra-points rule of type Cadastro. The null-conditional
            // chain turns a missing rule set or list into null, which later makes pontos an empty
            // string.
            var regrasPontosExtra = regra?.Regras?.PontosExtra?.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Cadastro && x.Ativo);

            // linguaEUsa drives every language-dependent choice in this method: the shell HTML,
            // the content, the NPS block and the subject.
            var linguaEUsa = RManagerLang.IsUsa(integracao.Linguagem);
            var templateAtivo = linguaEUsa ? template.HtmlUsa : template.Html;
            // %html% is filled first because the inserted content can carry placeholders of its
            // own, which the replacements that follow then fill. Moving this step later would
            // leave those placeholders literal.
            templateAtivo = templateAtivo.Replace("%html%", linguaEUsa ? template.ConteudoUsa : template.Conteudo);

            // The NPS block is used only when template.Nps is set and the Portuguese ConteudoNps
            // is non-blank. Only then is the language variant chosen, so a blank ConteudoNps drops
            // the block even for USA integrations.
            var htmlNps = template.Nps ? template.ConteudoNps : "";
            if (!string.IsNullOrWhiteSpace(htmlNps)) htmlNps = linguaEUsa ? template.ConteudoNpsUsa : template.ConteudoNps;

            // The NPS block is inserted here, ahead of the ConteudoNps call at the end, so any
            // %url-nota-N% placeholders inside it still receive their links.
            templateAtivo = templateAtivo.Replace("%html-nps%", htmlNps);
            templateAtivo = templateAtivo.Replace("%website-visivel%", integracao.Dominio.ToLowerCase());
            // The body contact uses EmailParaDisparo whenever Contatos exists, while EmailContato
            // also requires EnviarPeloMeuDominio. With Contatos present but that flag off, the
            // body and the Contact field show different addresses. Only the fallback is
            // lowercased.
            templateAtivo = templateAtivo.Replace("%contato%", regra.Regras.Contatos != null ? regra.Regras.Contatos.EmailParaDisparo : loja?.Email.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%loja%", loja?.RazaoSocial);
            // %ano% is the year of Util.DataHoraBrasilia at the moment the email is built.
            templateAtivo = templateAtivo.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());

            // %pontos% and %saldo% both receive the rule's points after RemoveDecimal, or an empty
            // string when no matching rule exists.
            var pontos = regrasPontosExtra != null ? regrasPontosExtra.Pontos.RemoveDecimal().ToString() : string.Empty;
            templateAtivo = templateAtivo.Replace("%pontos%", pontos);
            templateAtivo = templateAtivo.Replace("%saldo%", pontos);
            // Cashback is read from model.Saldo even in this welcome email, so model.Saldo must be
            // non-null here.
            templateAtivo = templateAtivo.Replace("%cashback%", model.Saldo.Cashback);
            templateAtivo = templateAtivo.Replace("%nome-programa%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = templateAtivo.Replace("%nome-pontos%", regra.Regras.Customizacao.NomePontos);
            templateAtivo = templateAtivo.Replace("%nome%", membroCliente.PrimeiroNome);
            templateAtivo = templateAtivo.Replace("%para%", membroCliente.Email);
            // %cor-botao% takes CorTexto and %background-botao% takes CorBotao, while %nome-botao%
            // reuses the program name rather than a separate button label.
            templateAtivo = templateAtivo.Replace("%cor-botao%", regra.Regras.Customizacao.CorTexto);
            templateAtivo = templateAtivo.Replace("%background-botao%", regra.Regras.Customizacao.CorBotao);
            templateAtivo = templateAtivo.Replace("%nome-botao%", regra.Regras.Customizacao.NomePrograma);
            // Link placeholders are replaced after the text ones. Which LinkRedirecionamento,
            // LinkAbertura, LinkCancelamento and ConteudoNps overload runs follows the static type
            // of membroCliente.
            templateAtivo = LinkRedirecionamento(templateAtivo, membroCliente, integracao);
            templateAtivo = LinkAbertura(templateAtivo, membroCliente, integracao);

            // The unsubscribe URL is kept in a variable because it goes into the body and is also
            // returned as Unsubscribe.
            var linkCancelar = LinkCancelamento(membroCliente, integracao);
            templateAtivo = templateAtivo.Replace("%descadastrar%", linkCancelar);

            // ConteudoNps runs last so it reaches the NPS block inserted above. If neither the
            // shell nor the content holds a %url-nota-N% placeholder, the text comes back
            // unchanged.
            templateAtivo = ConteudoNps(templateAtivo, membroCliente, integracao);

            // Only %nome% is replaced in the subject; any other placeholder in Titulo or TituloUsa
            // reaches Subject and Title literally.
            var titulo = linguaEUsa ? template.TituloUsa.Replace("%nome%", membroCliente.PrimeiroNome) : template.Titulo.Replace("%nome%", membroCliente.PrimeiroNome);
            var type = "bem-vindo";

            // Sender comes from EmailDe and Contact from EmailContato. StoreId and MemberId both
            // hold integracao.MembroPaiId, and Website is the domain run through Utm. Username is
            // the member's Documento passed through Util.ToReplaceCpfCnpj, and Password is
            // decrypted only when Senha is non-null.
            return new SendDefaultModels
            {
                Contact = EmailContato(regra.Regras.Contatos, loja),
                Logo = loja.Logo,
                StoreId = integracao.MembroPaiId.ToString(),
                From = EmailDe(regra.Regras.Contatos),
                Type = type,
                TextFrom = loja.RazaoSocial,
                StoreName = loja.RazaoSocial,
                WebsiteVisible = integracao.Dominio,
                Website = Utm(integracao.Dominio),
                Unsubscribe = linkCancelar,
                Template = null,
                Body = templateAtivo,
                Content = null,
                MemberId = integracao.MembroPaiId.ToString(),
                Subject = titulo,
                ProgramName = regra.Regras.Customizacao.NomePrograma,
                IsHtml = true,
                HtmlNps = htmlNps,
                Attachments = new List<string>(),
                Password = membroCliente?.Senha != null ? Util.DecryptOne(membroCliente.Senha) : null,
                Points = pontos,
                Title = titulo,
                To = membroCliente.Email,
                ToName = membroCliente.PrimeiroNome,
                Username = Util.ToReplaceCpfCnpj(membroCliente.Documento)
            };
        }
        /// <summary>
        /// Renders the reward-redemption email. Unlike BemVindo it has no USA branch: it always
        /// uses Html, Conteudo and Titulo. It adds %onde%, %quando%, %premio%, %ponto-premio% and
        /// %cupom-premio% as lines with bold labels.
        /// </summary>
        public SendDefaultModels Resgate(PreparaEmailViewModel model)
        {
            var regra = model.Resgate.Regra;
            var template = model.Resgate.Template;
            var integracao = model.Resgate.Integracao;
            var loja = model.Resgate.Loja;
            var membroCliente = model.Resgate.Membro;
            var premio = model.Resgate.Premio;

            // The same inactive-template guard as the other loyalty methods applies, throwing
            // before any text is touched.
            if (!template.Ativo) throw new Exception("Template de e-mail inativo");

            var templateAtivo = template.Html;
            templateAtivo = templateAtivo.Replace("%html%", template.Conteudo);

            // Here the NPS block is ConteudoNps whenever Nps is set, with no language choice and
            // no check for blank content.
            var htmlNps = template.Nps ? template.ConteudoNps : "";

            templateAtivo = templateAtivo.Replace("%html-nps%", htmlNps);
            templateAtivo = templateAtivo.Replace("%website-visivel%", integracao.Dominio.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%contato%", regra.Regras.Contatos != null ? regra.Regras.Contatos.EmailParaDisparo : loja.Email.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%loja%", loja.RazaoSocial);
            templateAtivo = templateAtivo.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());

            // pontos is null when there is no premio. string.Replace with a null replacement
            // removes the placeholder, so %pontos% and %saldo% simply disappear from the text.
            var pontos = premio != null ? premio.Pontos.RemoveDecimal().ToString() : null;
            templateAtivo = templateAtivo.Replace("%pontos%", pontos);
            templateAtivo = templateAtivo.Replace("%saldo%", pontos);
            templateAtivo = templateAtivo.Replace("%cashback%", model.Saldo.Cashback);
            templateAtivo = templateAtivo.Replace("%nome-programa%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = templateAtivo.Replace("%nome-pontos%", regra.Regras.Customizacao.NomePontos);
            templateAtivo = templateAtivo.Replace("%nome%", membroCliente.PrimeiroNome);
            templateAtivo = templateAtivo.Replace("%para%", membroCliente.Email);
            // %onde% shows the integration domain as stored, neither lowercased nor passed through
            // Utm.
            templateAtivo = templateAtivo.Replace("%onde%", "<strong>Local do resgate:</strong> " + integracao.Dominio);
            // %quando% is the current Util.DataHoraBrasilia time as day/month/four-digit year
            // followed by 24-hour hours:minutes.
            templateAtivo = templateAtivo.Replace("%quando%", "<strong>Data:</strong>  " + Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm"));
            templateAtivo = templateAtivo.Replace("%premio%", "<strong>Prêmio:</strong> " + premio.Nome);
            // %ponto-premio% reuses pontos; when pontos is null, string concatenation leaves just
            // the bold label.
            templateAtivo = templateAtivo.Replace("%ponto-premio%", "<strong>Pontos referente ao prêmio:</strong> " + pontos);
            // The coupon code is inserted exactly as held in model.Resgate.Cupom, without the
            // lowercasing Indicacao applies.
            templateAtivo = templateAtivo.Replace("%cupom-premio%", "<strong>Código do cupom:</strong> " + model.Resgate.Cupom);
            templateAtivo = templateAtivo.Replace("%cor-botao%", regra.Regras.Customizacao.CorTexto);
            templateAtivo = templateAtivo.Replace("%background-botao%", regra.Regras.Customizacao.CorBotao);
            templateAtivo = templateAtivo.Replace("%nome-botao%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = LinkRedirecionamento(templateAtivo, membroCliente, integracao);
            templateAtivo = LinkAbertura(templateAtivo, membroCliente, integracao);

            var linkCancelar = LinkCancelamento(membroCliente, integracao);
            templateAtivo = templateAtivo.Replace("%descadastrar%", linkCancelar);

            templateAtivo = ConteudoNps(templateAtivo, membroCliente, integracao);

            // The subject replaces only %nome% in Titulo, whatever the integration's language.
            var titulo = template.Titulo.Replace("%nome%", membroCliente.PrimeiroNome);
            var type = "resgate-premio";

            // The field mapping matches BemVindo, with Points set to the prize's points or null.
            return new SendDefaultModels
            {
                Contact = EmailContato(regra.Regras.Contatos, loja),
                Logo = loja.Logo,
                StoreId = integracao.MembroPaiId.ToString(),
                From = EmailDe(regra.Regras.Contatos),
                Type = type,
                TextFrom = loja.RazaoSocial,
                StoreName = loja.RazaoSocial,
                WebsiteVisible = integracao.Dominio,
                Website = Utm(integracao.Dominio),
                Unsubscribe = linkCancelar,
                Template = null,
                Body = templateAtivo,
                Content = null,
                MemberId = integracao.MembroPaiId.ToString(),
                Subject = titulo,
                ProgramName = regra.Regras.Customizacao.NomePrograma,
                IsHtml = true,
                HtmlNps = htmlNps,
                Attachments = new List<string>(),
                Password = membroCliente?.Senha != null ? Util.DecryptOne(membroCliente.Senha) : null,
                Points = pontos,
                Title = titulo,
                To = membroCliente.Email,
                ToName = membroCliente.PrimeiroNome,
                Username = Util.ToReplaceCpfCnpj(membroCliente.Documento)
            };
        }
        /// <summary>
        /// Renders the points-balance email without a stored member record. A MembroCliente is
        /// assembled from model.Saldo's To, Name and Document, which routes link building through
        /// the MembroCliente overloads.
        /// </summary>
        public SendDefaultModels SaldoDePontos(PreparaEmailViewModel model)
        {
            var regra = model.Saldo.Regra;
            var loja = model.Saldo.Loja;
            var template = model.Saldo.Template;
            var integracao = model.Saldo.Integracao;
            var membroCliente = new MembroCliente()
            {
                Email = model.Saldo.To,
                Firstname = model.Saldo.Name,
                Document = model.Saldo.Document
            };

            // An inactive template throws before the language choice and any replacement.
            if (!template.Ativo) throw new Exception("Template de e-mail inativo");

            var linguaEUsa = RManagerLang.IsUsa(integracao.Linguagem);
            var templateAtivo = linguaEUsa ? template.HtmlUsa : template.Html;
            templateAtivo = templateAtivo.Replace("%html%", linguaEUsa ? template.ConteudoUsa : template.Conteudo);

            var htmlNps = template.Nps ? template.ConteudoNps : "";
            if (!string.IsNullOrWhiteSpace(htmlNps)) htmlNps = linguaEUsa ? template.ConteudoNpsUsa : template.ConteudoNps;

            templateAtivo = templateAtivo.Replace("%html-nps%", htmlNps);
            templateAtivo = templateAtivo.Replace("%website-visivel%", integracao.Dominio.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%contato%", regra.Regras.Contatos != null ? regra.Regras.Contatos.EmailParaDisparo : loja.Email.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%loja%", loja.RazaoSocial);
            templateAtivo = templateAtivo.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());

            // Unlike BemVindo and FelizAniversario, points come straight from model.Saldo.Points
            // rather than from an extra-points rule, so %pontos% and %saldo% show that value.
            var pontos = model.Saldo.Points.RemoveDecimal().ToString();
            templateAtivo = templateAtivo.Replace("%pontos%", pontos);
            templateAtivo = templateAtivo.Replace("%saldo%", pontos);
            templateAtivo = templateAtivo.Replace("%cashback%", model.Saldo.Cashback);
            templateAtivo = templateAtivo.Replace("%nome-programa%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = templateAtivo.Replace("%nome-pontos%", regra.Regras.Customizacao.NomePontos);
            // %nome%, the subject and ToName all use the Name passed in model.Saldo, through the
            // assembled member's Firstname.
            templateAtivo = templateAtivo.Replace("%nome%", membroCliente.Firstname);
            templateAtivo = templateAtivo.Replace("%para%", membroCliente.Email);
            templateAtivo = templateAtivo.Replace("%cor-botao%", regra.Regras.Customizacao.CorTexto);
            templateAtivo = templateAtivo.Replace("%background-botao%", regra.Regras.Customizacao.CorBotao);
            templateAtivo = templateAtivo.Replace("%nome-botao%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = LinkRedirecionamento(templateAtivo, membroCliente, integracao);
            templateAtivo = LinkAbertura(templateAtivo, membroCliente, integracao);

            var linkCancelar = LinkCancelamento(membroCliente, integracao);
            templateAtivo = templateAtivo.Replace("%descadastrar%", linkCancelar);

            templateAtivo = ConteudoNps(templateAtivo, membroCliente, integracao);

            var titulo = linguaEUsa ? template.TituloUsa.Replace("%nome%", membroCliente.Firstname) : template.Titulo.Replace("%nome%", membroCliente.Firstname);
            var type = "saldo-de-pontos";

            // Password is decrypted only when the assembled member's Password is non-null; the
            // initializer above does not assign it.
            return new SendDefaultModels
            {
                Contact = EmailContato(regra.Regras.Contatos, loja),
                Logo = loja.Logo,
                StoreId = integracao.MembroPaiId.ToString(),
                From = EmailDe(regra.Regras.Contatos),
                Type = type,
                TextFrom = loja.RazaoSocial,
                StoreName = loja.RazaoSocial,
                WebsiteVisible = integracao.Dominio,
                Website = Utm(integracao.Dominio),
                Unsubscribe = linkCancelar,
                Template = null,
                Body = templateAtivo,
                Content = null,
                MemberId = integracao.MembroPaiId.ToString(),
                Subject = titulo,
                ProgramName = regra.Regras.Customizacao.NomePrograma,
                IsHtml = true,
                HtmlNps = htmlNps,
                Attachments = new List<string>(),
                Password = membroCliente?.Password != null ? Util.DecryptOne(membroCliente.Password) : null,
                Points = pontos,
                Title = titulo,
                To = membroCliente.Email,
                ToName = membroCliente.Firstname,
                Username = Util.ToReplaceCpfCnpj(membroCliente.Document)
            };
        }
        /// <summary>
        /// Builds the birthday email the same way as SaldoDePontos, assembling the member from
        /// model.Aniversario. Points come from the first active extra-points rule of type
        /// Aniversario, and cashback still comes from model.Saldo.
        /// </summary>
        public SendDefaultModels FelizAniversario(PreparaEmailViewModel model)
        {
            var regra = model.Aniversario.Regra;
            var loja = model.Aniversario.Loja;
            var template = model.Aniversario.Template;
            var integracao = model.Aniversario.Integracao;
            var membroCliente = new MembroCliente()
            {
                Email = model.Aniversario.To,
                Firstname = model.Aniversario.Name,
                Document = model.Aniversario.Document
            };

            if (!template.Ativo) throw new Exception("Template de e-mail inativo");

            var linguaEUsa = RManagerLang.IsUsa(integracao.Linguagem);

            // The null-conditional chain lets a missing rule set, rule list or matching rule all
            // end as null instead of throwing.
            var regrasPontosExtra = regra?.Regras?.PontosExtra?.FirstOrDefault(x => x.Tipo == SettingsEnum.TipoPontucacao.Aniversario && x.Ativo);

            var templateAtivo = linguaEUsa ? template.HtmlUsa : template.Html;
            templateAtivo = templateAtivo.Replace("%html%", linguaEUsa ? template.ConteudoUsa : template.Conteudo);

            var htmlNps = template.Nps ? template.ConteudoNps : "";
            if (!string.IsNullOrWhiteSpace(htmlNps)) htmlNps = linguaEUsa ? template.ConteudoNpsUsa : template.ConteudoNps;

            templateAtivo = templateAtivo.Replace("%html-nps%", htmlNps);
            templateAtivo = templateAtivo.Replace("%website-visivel%", integracao.Dominio.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%contato%", regra.Regras.Contatos != null ? regra.Regras.Contatos.EmailParaDisparo : loja.Email.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%loja%", loja.RazaoSocial);
            templateAtivo = templateAtivo.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());

            // With no active Aniversario rule, pontos is an empty string and %pontos% and %saldo%
            // are blanked.
            var pontos = regrasPontosExtra != null ? regrasPontosExtra.Pontos.RemoveDecimal().ToString() : "";
            templateAtivo = templateAtivo.Replace("%pontos%", pontos);
            templateAtivo = templateAtivo.Replace("%saldo%", pontos);
            // model.Saldo must be present here too, even though everything else comes from
            // model.Aniversario.
            templateAtivo = templateAtivo.Replace("%cashback%", model.Saldo.Cashback);
            templateAtivo = templateAtivo.Replace("%nome-programa%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = templateAtivo.Replace("%nome-pontos%", regra.Regras.Customizacao.NomePontos);
            templateAtivo = templateAtivo.Replace("%nome%", membroCliente.Firstname);
            templateAtivo = templateAtivo.Replace("%para%", membroCliente.Email);
            templateAtivo = templateAtivo.Replace("%cor-botao%", regra.Regras.Customizacao.CorTexto);
            templateAtivo = templateAtivo.Replace("%background-botao%", regra.Regras.Customizacao.CorBotao);
            templateAtivo = templateAtivo.Replace("%nome-botao%", regra.Regras.Customizacao.NomePrograma);
            templateAtivo = LinkRedirecionamento(templateAtivo, membroCliente, integracao);
            templateAtivo = LinkAbertura(templateAtivo, membroCliente, integracao);

            var linkCancelar = LinkCancelamento(membroCliente, integracao);
            templateAtivo = templateAtivo.Replace("%descadastrar%", linkCancelar);

            templateAtivo = ConteudoNps(templateAtivo, membroCliente, integracao);

            var titulo = linguaEUsa ? template.TituloUsa.Replace("%nome%", membroCliente.Firstname) : template.Titulo.Replace("%nome%", membroCliente.Firstname);
            var type = "feliz-aniversario";

            return new SendDefaultModels
            {
                Contact = EmailContato(regra.Regras.Contatos, loja),
                Logo = loja.Logo,
                StoreId = integracao.MembroPaiId.ToString(),
                From = EmailDe(regra.Regras.Contatos),
                Type = type,
                TextFrom = loja.RazaoSocial,
                StoreName = loja.RazaoSocial,
                WebsiteVisible = integracao.Dominio,
                Website = Utm(integracao.Dominio),
                Unsubscribe = linkCancelar,
                Template = null,
                Body = templateAtivo,
                Content = null,
                MemberId = integracao.MembroPaiId.ToString(),
                Subject = titulo,
                ProgramName = regra.Regras.Customizacao.NomePrograma,
                IsHtml = true,
                HtmlNps = htmlNps,
                Attachments = new List<string>(),
                Password = membroCliente?.Password != null ? Util.DecryptOne(membroCliente.Password) : null,
                Points = pontos,
                Title = titulo,
                To = membroCliente.Email,
                ToName = membroCliente.Firstname,
                Username = Util.ToReplaceCpfCnpj(membroCliente.Document)
            };
        }
        /// <summary>
        /// Renders the referral email sent to model.Indicacao.To. The template is a ready HTML
        /// string on the model, the message comes from the referral rule, and the subject comes
        /// from the rule's result. There is no NPS block, no points balance and no recipient name.
        /// </summary>
        public SendDefaultModels Indicacao(PreparaEmailViewModel model)
        {
            var regra = model.Indicacao.Regra;
            var loja = model.Indicacao.Loja;
            var integracao = model.Indicacao.Integracao;
            var cupom = model.Indicacao.Cupom;
            var regraIndicacao = model.Indicacao.RegraIndicacao;
            // Only Email and Document are set, both to the recipient address, so the redirect,
            // open, cancel and NPS tokens carry that address in both fields.
            var membroCliente = new MembroCliente()
            {
                Email = model.Indicacao.To,
                Document = model.Indicacao.To,
            };

            // Throws when the referral rule is inactive or when its result does not ask for an
            // email to be sent.
            if (!regraIndicacao.Ativo || !regraIndicacao.Resultado.EnviarEmail) throw new Exception("Template de e-mail inativo");

            var linguaEUsa = RManagerLang.IsUsa(integracao.Linguagem);
            var templateAtivo = model.Indicacao.Template;
            templateAtivo = templateAtivo.Replace("%html%", linguaEUsa ? regraIndicacao.MensagemEmailUsa : regraIndicacao.MensagemEmail);
            // %html-nps% is always removed in this method, whatever the template holds.
            templateAtivo = templateAtivo.Replace("%html-nps%", "");
            templateAtivo = templateAtivo.Replace("%website-visivel%", integracao.Dominio.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%contato%", regra.Regras.Contatos != null ? regra.Regras.Contatos.EmailParaDisparo : loja.Email.ToLowerCase());
            templateAtivo = templateAtivo.Replace("%loja%", loja.RazaoSocial);
            templateAtivo = templateAtivo.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());
            
            // Lowercases the coupon on the model's own object, so the caller's instance holds the
            // lowercased code after this call. A null cupom or null code is left as it is.
            if (cupom != null) cupom.Cupom = cupom.Cupom?.ToLowerCase();
            
            // cifra is "$" for USA integrations and "R$" otherwise, and it appears only in
            // fixed-amount values.
            var cifra = linguaEUsa ? "$" : "R$";
            templateAtivo = templateAtivo.Replace("%cupom%", cupom?.Cupom?.ToLowerCase());

            // TipoCupom 0 means a fixed amount and any other value a percentage. ValorCupom 10
            // yields "R$ 10" ("$ 10" for USA) in the first case and "10%" in the second.
            var valor = regraIndicacao.Resultado.TipoCupom == 0 ? string.Format("{0} {1}", cifra, regraIndicacao.Resultado.ValorCupom) : string.Format("{0}%", regraIndicacao.Resultado.ValorCupom);
            templateAtivo = templateAtivo.Replace("%valor%", valor);
            templateAtivo = templateAtivo.Replace("%para%", model.Indicacao.To);
            // %domain% is built by hand rather than through Utm. Domain "Loja.com" with coupon
            // "ABC" becomes "loja.com?utm_campaign=fid-ind-abc", and with no cupom the value ends
            // at "fid-ind-".
            templateAtivo = templateAtivo.Replace("%domain%", integracao.Dominio.ToLowerCase() + "?utm_campaign=fid-ind-" + cupom?.Cupom);

            templateAtivo = templateAtivo.Replace("%cor-botao%", regra.Regras.Customizacao.CorTexto);
            templateAtivo = templateAtivo.Replace("%background-botao%", regra.Regras.Customizacao.CorBotao);
            templateAtivo = templateAtivo.Replace("%nome-botao%", linguaEUsa ? "I want " + valor : "Quero " + valor);

            // Links are filled after %domain% and the button values. ConteudoNps still runs even
            // though %html-nps% was blanked, covering any %url-nota-N% written directly in the
            // template.
            templateAtivo = LinkRedirecionamento(templateAtivo, membroCliente, integracao);
            templateAtivo = LinkAbertura(templateAtivo, membroCliente, integracao);

            var linkCancelar = LinkCancelamento(membroCliente, integracao);
            templateAtivo = templateAtivo.Replace("%descadastrar%", linkCancelar);

            templateAtivo = ConteudoNps(templateAtivo, membroCliente, integracao);

            // Takes the active range entry with the highest Ordem. Entries with Ordem 1 (active,
            // 5), 2 (active, 10) and 3 (inactive, 20) give 10. With no active entry pontos is
            // null, and string.Format renders it as an empty string.
            var pontos = regraIndicacao.Resultado.Range.OrderBy(x => x.Ordem).LastOrDefault(x => x.Ativo)?.Pontos;
            // %pontos-indicacao% is the only points placeholder filled here; %pontos% and %saldo%
            // are not replaced in this method.
            templateAtivo = templateAtivo.Replace("%pontos-indicacao%", string.Format("{0}", pontos?.RemoveDecimal()));
            templateAtivo = templateAtivo.Replace("%nome-pontos%", regra.Regras.Customizacao.NomePontos);
            templateAtivo = templateAtivo.Replace("%nome-programa%", regra.Regras.Customizacao.NomePrograma);

            // The subject can use %nome%, %valorcupom% and %nomeloja%. %valorcupom% gets the raw
            // ValorCupom with no currency sign or percent sign.
            var titulo = linguaEUsa ? regraIndicacao.Resultado.TituloEmailUsa.Replace("%nome%", membroCliente.Firstname) : regraIndicacao.Resultado.TituloEmail.Replace("%nome%", membroCliente.Firstname);
            titulo = titulo.Replace("%valorcupom%", regraIndicacao.Resultado.ValorCupom.ToString());
            titulo = titulo.Replace("%nomeloja%", loja.RazaoSocial);
            var type = "indicacao-amigo";

            // StoreId here is loja.Id, while MemberId stays integracao.MembroPaiId; Password,
            // Points, ToName, Username and HtmlNps are empty.
            return new SendDefaultModels
            {
                Contact = EmailContato(regra.Regras.Contatos, loja),
                Logo = loja.Logo,
                StoreId = loja.Id.ToString(),
                From = EmailDe(regra.Regras.Contatos),
                Type = type,
                TextFrom = loja.RazaoSocial,
                StoreName = loja.RazaoSocial,
                WebsiteVisible = integracao.Dominio,
                Website = Utm(integracao.Dominio),
                Unsubscribe = linkCancelar,
                Template = null,
                Body = templateAtivo,
                Content = null,
                MemberId = integracao.MembroPaiId.ToString(),
                Subject = titulo,
                ProgramName = regra.Regras.Customizacao.NomePrograma,
                IsHtml = true,
                HtmlNps = "",
                Attachments = new List<string>(),
                Password = "",
                Points = "",
                Title = titulo,
                To = model.Indicacao.To,
                ToName = "",
                Username = ""
            };
        }

        /// <summary>
        /// Builds the unsubscribe URL. A pipe-separated key=value token with store, email, document
        /// and type=cancel is passed through ToBase64 and appended as the token query value of the
        /// linkemailredirectcancel address. For store 42 the plain token reads
        /// "store=42|email=E|document=D|type=cancel".
        /// </summary>
        private string LinkCancelamento(MembroClientePostgreSql membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRd = "cancel";
            var tokenCancelamento = string.Format("store={0}|email={1}|document={2}|type={3}", integracao.MembroPaiId, membroCliente.Email, membroCliente.Documento, typeRd);
            return $"{RManager.GetEnvironmentVariable("linkemailredirectcancel")}?token={tokenCancelamento.ToBase64()}";
        }
        /// <summary>
        /// Builds the same cancel token as the overload above, but reads Document instead of
        /// Documento, for members assembled in memory as MembroCliente.
        /// </summary>
        private string LinkCancelamento(MembroCliente membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRd = "cancel";
            var tokenCancelamento = string.Format("store={0}|email={1}|document={2}|type={3}", integracao.MembroPaiId, membroCliente.Email, membroCliente.Document, typeRd);
            return $"{RManager.GetEnvironmentVariable("linkemailredirectcancel")}?token={tokenCancelamento.ToBase64()}";
        }
        /// <summary>
        /// Replaces both %website% and %website-redirect-loja% with one tracked redirect URL. Its
        /// token lists email, document, store, type=website and the lowercased Utm site link as
        /// redirect. Unlike the cancel token, its key order starts with email.
        /// </summary>
        private string LinkRedirecionamento(string template, MembroClientePostgreSql membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRr = "website";
            // The whole Utm result is lowercased, including any path or query already present in
            // Dominio.
            var tokenRedirectWebsite = string.Format("email={0}|document={1}|store={2}|type={3}|redirect={4}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeRr, Utm(integracao.Dominio).ToLowerCase());
            var urlWebsite = $"{RManager.GetEnvironmentVariable("linkemailredirectwebsite")}?token={tokenRedirectWebsite.ToBase64()}";
            template = template.Replace("%website%", urlWebsite);
            template = template.Replace("%website-redirect-loja%", urlWebsite);
            return template;
        }
        /// <summary>
        /// MembroCliente version of the overload above; apart from reading Document it builds the
        /// same URL.
        /// </summary>
        private string LinkRedirecionamento(string template, MembroCliente membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRr = "website";
            var tokenRedirectWebsite = string.Format("email={0}|document={1}|store={2}|type={3}|redirect={4}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeRr, Utm(integracao.Dominio).ToLowerCase());
            var urlWebsite = $"{RManager.GetEnvironmentVariable("linkemailredirectwebsite")}?token={tokenRedirectWebsite.ToBase64()}";
            template = template.Replace("%website%", urlWebsite);
            template = template.Replace("%website-redirect-loja%", urlWebsite);
            return template;
        }
        /// <summary>
        /// Fills %token-open% and %link-abertura% with a linkemailredirectopen URL whose token has
        /// the redirect layout but type=open. The URL is rebuilt for each placeholder, giving
        /// identical strings.
        /// </summary>
        private string LinkAbertura(string template, MembroCliente membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRo = "open";
            var tokenRedirectOpen = string.Format("email={0}|document={1}|store={2}|type={3}|redirect={4}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeRo, Utm(integracao.Dominio).ToLowerCase());
            template = template.Replace("%token-open%", $"{RManager.GetEnvironmentVariable("linkemailredirectopen")}?token={tokenRedirectOpen.ToBase64()}");
            template = template.Replace("%link-abertura%", $"{RManager.GetEnvironmentVariable("linkemailredirectopen")}?token={tokenRedirectOpen.ToBase64()}");
            return template;
        }
        /// <summary>
        /// MembroClientePostgreSql version of the open link, identical apart from reading
        /// Documento.
        /// </summary>
        private string LinkAbertura(string template, MembroClientePostgreSql membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeRo = "open";
            var tokenRedirectOpen = string.Format("email={0}|document={1}|store={2}|type={3}|redirect={4}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeRo, Utm(integracao.Dominio).ToLowerCase());
            template = template.Replace("%token-open%", $"{RManager.GetEnvironmentVariable("linkemailredirectopen")}?token={tokenRedirectOpen.ToBase64()}");
            template = template.Replace("%link-abertura%", $"{RManager.GetEnvironmentVariable("linkemailredirectopen")}?token={tokenRedirectOpen.ToBase64()}");
            return template;
        }
        /// <summary>
        /// Replaces %url-nota-0% through %url-nota-10% with eleven score links. Each token differs
        /// only in its leading note value and also carries Settings.UrlNps as redirectNps and the
        /// lowercased Utm site link as redirect. All eleven go through the linkemailredirectnps
        /// address.
        /// </summary>
        private string ConteudoNps(string template, MembroCliente membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeNPS = "nps";
            var tokenNPS0 = string.Format("note=0|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS0 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS0.ToBase64()}";
            // The placeholder names cannot match one another: %url-nota-1% needs a % right after
            // the 1, so it never matches inside %url-nota-10%, and the order of these replacements
            // does not matter.
            template = template.Replace("%url-nota-0%", urlTokenNPS0);

            var tokenNPS1 = string.Format("note=1|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS1 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS1.ToBase64()}";
            template = template.Replace("%url-nota-1%", urlTokenNPS1);

            var tokenNPS2 = string.Format("note=2|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS2 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS2.ToBase64()}";
            template = template.Replace("%url-nota-2%", urlTokenNPS2);

            var tokenNPS3 = string.Format("note=3|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS3 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS3.ToBase64()}";
            template = template.Replace("%url-nota-3%", urlTokenNPS3);

            var tokenNPS4 = string.Format("note=4|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS4 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS4.ToBase64()}";
            template = template.Replace("%url-nota-4%", urlTokenNPS4);

            var tokenNPS5 = string.Format("note=5|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS5 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS5.ToBase64()}";
            template = template.Replace("%url-nota-5%", urlTokenNPS5);

            var tokenNPS6 = string.Format("note=6|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS6 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS6.ToBase64()}";
            template = template.Replace("%url-nota-6%", urlTokenNPS6);

            var tokenNPS7 = string.Format("note=7|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS7 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS7.ToBase64()}";
            template = template.Replace("%url-nota-7%", urlTokenNPS7);

            var tokenNPS8 = string.Format("note=8|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS8 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS8.ToBase64()}";
            template = template.Replace("%url-nota-8%", urlTokenNPS8);

            var tokenNPS9 = string.Format("note=9|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS9 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS9.ToBase64()}";
            template = template.Replace("%url-nota-9%", urlTokenNPS9);

            var tokenNPS10 = string.Format("note=10|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Document, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS10 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS10.ToBase64()}";
            // Score 10 is the last link; when a template lacks some score placeholders, those
            // replacements have no effect.
            template = template.Replace("%url-nota-10%", urlTokenNPS10);

            return template;
        }
        /// <summary>
        /// MembroClientePostgreSql version of the score links, identical apart from reading
        /// Documento.
        /// </summary>
        private string ConteudoNps(string template, MembroClientePostgreSql membroCliente, IntegracaoPostgreSql integracao)
        {
            var typeNPS = "nps";
            var tokenNPS0 = string.Format("note=0|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS0 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS0.ToBase64()}";
            template = template.Replace("%url-nota-0%", urlTokenNPS0);

            var tokenNPS1 = string.Format("note=1|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS1 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS1.ToBase64()}";
            template = template.Replace("%url-nota-1%", urlTokenNPS1);

            var tokenNPS2 = string.Format("note=2|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS2 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS2.ToBase64()}";
            template = template.Replace("%url-nota-2%", urlTokenNPS2);

            var tokenNPS3 = string.Format("note=3|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS3 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS3.ToBase64()}";
            template = template.Replace("%url-nota-3%", urlTokenNPS3);

            var tokenNPS4 = string.Format("note=4|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS4 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS4.ToBase64()}";
            template = template.Replace("%url-nota-4%", urlTokenNPS4);

            var tokenNPS5 = string.Format("note=5|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS5 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS5.ToBase64()}";
            template = template.Replace("%url-nota-5%", urlTokenNPS5);

            var tokenNPS6 = string.Format("note=6|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS6 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS6.ToBase64()}";
            template = template.Replace("%url-nota-6%", urlTokenNPS6);

            var tokenNPS7 = string.Format("note=7|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS7 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS7.ToBase64()}";
            template = template.Replace("%url-nota-7%", urlTokenNPS7);

            var tokenNPS8 = string.Format("note=8|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS8 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS8.ToBase64()}";
            template = template.Replace("%url-nota-8%", urlTokenNPS8);

            var tokenNPS9 = string.Format("note=9|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS9 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS9.ToBase64()}";
            template = template.Replace("%url-nota-9%", urlTokenNPS9);

            var tokenNPS10 = string.Format("note=10|email={0}|document={1}|store={2}|type={3}|redirectNps={4}|redirect={5}", membroCliente.Email, membroCliente.Documento, integracao.MembroPaiId, typeNPS, Settings.UrlNps, Utm(integracao.Dominio).ToLowerCase());
            var urlTokenNPS10 = $"{RManager.GetEnvironmentVariable("linkemailredirectnps")}?token={tokenNPS10.ToBase64()}";
            template = template.Replace("%url-nota-10%", urlTokenNPS10);

            return template;
        }
        /// <summary>
        /// Chooses the sender address. It is the store's EmailParaDisparo only when contact rules
        /// exist and EnviarPeloMeuDominio is set; otherwise it is the default sender in
        /// Settings.SendGrid.
        /// </summary>
        private string EmailDe(RegrasContatoFidelidadePostgreSql contato)
        {
            if (contato != null && contato.EnviarPeloMeuDominio) return contato.EmailParaDisparo;
            return Settings.SendGrid.EmailFromClientesFelizes;
        }
        /// <summary>
        /// Applies the same rule as EmailDe, but falls back to the store's own Email, so loja must
        /// be non-null whenever that rule does not apply.
        /// </summary>
        private string EmailContato(RegrasContatoFidelidadePostgreSql contato, LojaPostgreSql loja)
        {
            if (contato != null && contato.EnviarPeloMeuDominio) return contato.EmailParaDisparo;
            return loja.Email;
        }

        /// <summary>
        /// Appends a fixed set of campaign parameters to a domain. "loja.com/" has no '?', so the
        /// trailing slash is trimmed and "/?" added, giving "loja.com/?utm_campaign=…".
        /// "loja.com/p?x=1" already has one, so "&amp;" is used, giving
        /// "loja.com/p?x=1&amp;utm_campaign=…". dominio must not be null, since TrimEnd is called
        /// on it.
        /// </summary>
        private string Utm(string dominio)
        {
            var utm = "utm_campaign=fidelizar-fidelidade&utm=fidelizar-fidelidade&ref=fidelizar-fidelidade&referral=fidelizar-fidelidade&utm_source=fidelizar-fidelidade&nocache=1";
            // Only the presence of '?' is checked, so a '?' anywhere in the domain counts as an
            // existing query string.
            utm = (!string.IsNullOrWhiteSpace(dominio) && dominio.Contains("?")) ? "&" + utm : "/?" + utm;
            // TrimEnd removes every trailing slash before joining, so "loja.com//" still ends up
            // with a single "/?" separator.
            return dominio.TrimEnd('/') + utm;
        }
    }
}
