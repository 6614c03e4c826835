/*
 * Stores and serves per-store email templates, each keyed by store id and an email-type enum
 * value: view models become entities, which are validated and inserted through the repository and
 * later read back by store and type. When a store or type has no stored template, the read methods
 * first insert a default built from the Titulo, TituloUsa, Conteudo and ConteudoUsa tables, then
 * query again. Before returning entities, the reads fill in layout and NPS HTML downloaded from
 * the base URL in the url_cdn environment variable, fetched again on every access.
 * EnviarEmailTeste loads or creates a template, fills its layout placeholders with store data and
 * hands the result to the mail client.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using IEnumsService = LordaVio.Shared.Domain.Interfaces.Application.IEnumsService;
using ILojaService = LordaVio.Shared.Domain.Interfaces.Application.ILojaService;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Mail;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Depends on BaseService for the _fileSetings value passed to the mail client in
    /// EnviarEmailTeste; all other state is the injected dependencies below.
    /// </summary>
    public class TemplateEmailService : BaseService, ITemplateEmailService
    {
        #region Propiedades
        /// <summary>
        /// Holds template entities keyed by MembroPaiId (the store id) and Tipo (the email type);
        /// every read and insert in this class goes through it.
        /// </summary>
        private readonly ITemplateEmailRepository _templateEmailRepository;
        /// <summary>
        /// Used only by Listar, to enumerate the email types that get a default template when a
        /// store has none.
        /// </summary>
        private readonly IEnumsService _enumsService;
        /// <summary>
        /// Supplies the store record whose name, user, first name, logo and id fill the test email.
        /// </summary>
        private readonly ILojaService _lojaService;
        private readonly IIntegracaoService _integracaoService;
        private readonly ILojaDetalheService _lojaDetalheService;
        /// <summary>
        /// Evaluated once, when the instance is built, from the url_cdn environment variable; later
        /// changes to that variable reach the methods that build their URLs inline but not the ones
        /// that use this field.
        /// </summary>
        private readonly string UrlBase = RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/";
        /// <summary>
        /// The shared layout page, with placeholders such as %html%, %loja% and %html-nps% that
        /// EnviarEmailTeste replaces.
        /// </summary>
        public string Html
        {
            get
            {
                // Each read downloads the page again and passes it through Util.MinifyStyle, so a
                // read inside a loop costs one download per pass; nothing is cached.
                return Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/template-padrao-2020.html"));
            }
        }
        /// <summary>
        /// Counterpart of Html for the USA layout, fetched and minified the same way on every read;
        /// only Obter copies it onto an entity.
        /// </summary>
        public string HtmlUsa
        {
            get
            {
                return Util.MinifyStyle(Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/usa/template-padrao-2020-usa.html"));
            }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Only stores the injected services; no argument is checked, so a null dependency fails
        /// later at its first use.
        /// </summary>
        public TemplateEmailService(ITemplateEmailRepository templateEmailRepository, IEnumsService enumsService, ILojaService lojaService, IIntegracaoService integracaoService, ILojaDetalheService lojaDetalheService)
        {
            _templateEmailRepository = templateEmailRepository;
            _enumsService = enumsService;
            _lojaDetalheService = lojaDetalheService;
            _lojaService = lojaService;
            _integracaoService = integracaoService;
        }
        #endregion

        #region Metodos Publicos
        /// <summary>
        /// Maps a view model onto a new entity and inserts it; the only write path here, also used
        /// by Listar, ResetarTemplate and Obter to seed defaults.
        /// </summary>
        public void Adicionar(TemplateEmailViewModel obj)
        {
            // Creation and change stamps both get the current Brasília time and the same
            // AccountManager value, so a new record looks as if it was last edited when it was
            // created.
            var templateEmail = new TemplateEmailPostgreSql()
            {
                Ativo = obj.Active,
                Html = obj.Html,
                Id = obj.Id,
                Tipo = obj.Type,
                MembroPaiId = obj.StoreId,
                Nps = obj.Nps,
                Titulo = obj.Title,
                TituloUsa = obj.TitleUsa,
                DataCadastro = Util.DataHoraBrasilia,
                ResponsavelCadastro = obj.AccountManager,
                ConteudoNps = obj.NpsContent,
                ConteudoNpsUsa = obj.NpsContentUsa,
                Conteudo = obj.Content,
                ConteudoUsa = obj.ContentUsa,
                BodyUsa = obj.BodyUsa,
                DataAlteracao = Util.DataHoraBrasilia,
                ResponsavelAlteracao = obj.AccountManager,
                EnviarTemplateCompleto = obj.SendCompleteTemplate
            };

            // Validation runs before the repository call, so the insert only happens after
            // TemplateEmailValidation.Validar has returned.
            TemplateEmailValidation.Validar(templateEmail);

            // Always inserts; nothing here checks for an existing template with the same store and
            // type.
            _templateEmailRepository.Adicionar(templateEmail);
        }

        /// <summary>
        /// Builds a filled-in copy of a store's template and sends it to one address as a test,
        /// without saving anything.
        /// </summary>
        public void EnviarEmailTeste(TemplateEmailViewModel obj)
        {
            // Goes through Obter, so a missing template is created from the defaults before the
            // test is built, and the entity comes back with Html and NPS content already
            // downloaded.
            var templateEmail = Obter(obj);

            // Also rejects a stored template whose content is blank or whitespace; the defaults
            // for types with no text use the non-blank value "N/A", so they pass this check.
            if (templateEmail is null || String.IsNullOrWhiteSpace(templateEmail.Conteudo))
            {
                throw new Exception("Salve o e-mail antes de enviar o teste.");
            }

            // Store and detail are both looked up by obj.StoreId, the same id Obter has already
            // checked against Guid.Empty.
            var loja = _lojaService.ObterPorId(obj.StoreId);
            var lojaDetalhe = _lojaDetalheService.Obter(new LojaDetalheViewModel() { StoreId = obj.StoreId });
            // Contact text falls back to the store's user login when there are no store details.
            var contato = loja.Usuario;

            // With details present the contact becomes two lines: the customer email, then the
            // customer phone.
            if (lojaDetalhe != null)
            {
                contato = lojaDetalhe.ContatoEmailCliente + System.Environment.NewLine + lojaDetalhe.ContatoTelefonicoCliente;
            }
            // The layout comes from the entity's Html (downloaded by Obter), not from the stored
            // Html column.
            var template = templateEmail.Html;

            // %html% is replaced first, so placeholders inside the template content, such as
            // %loja% or %ano%, are filled by the replacements that follow.
            template = template.Replace("%html%", templateEmail.Conteudo);
            // The year comes from the Brasília clock, matching the timestamps written by
            // Adicionar.
            template = template.Replace("%ano%", Util.DataHoraBrasilia.Year.ToString());
            template = template.Replace("%loja%", loja.RazaoSocial);
            template = template.Replace("%nome-botao%", "Acessar meus benefícios");
            // %para% receives the store's user login even when the test is sent to a different
            // address in obj.Email.
            template = template.Replace("%para%", loja.Usuario);
            template = template.Replace("%contato%", contato);
            // The visible site text is replaced here, before %website%; these are distinct
            // placeholders, so their order does not matter.
            template = template.Replace("%website-visivel%", "https://www.store.example");

            // NPS block is inserted only when the template has Nps set; otherwise the placeholder
            // is erased so no raw %html-nps% reaches the recipient.
            if (templateEmail.Nps)
            {
                template = template.Replace("%html-nps%", templateEmail.ConteudoNps);
            }
            else
            {
                template = template.Replace("%html-nps%", "");
            }

            // This replacement inserts a link that still contains %token%; nothing here replaces
            // it, so that token reaches the mail client as-is.
            template = template.Replace("%website%", "https://loyalty.example/track/redirect?token=%token%");

            // An empty or whitespace obj.Email sends the test to the store's own user login.
            var email = string.IsNullOrWhiteSpace(obj.Email) ? loja.Usuario : obj.Email;

            // Only %nome% is filled in the subject, with the store's first name; for example a
            // title starting with %nome% becomes that name followed by the rest of the text.
            var titulo = templateEmail.Titulo;
            titulo = titulo.Replace("%nome%", loja.PrimeiroNome);

            // The same filled template goes into Template, Body and Content; the point, program
            // and button fields are left empty for a test send, and Unsubscribe is built from the
            // store id and the chosen recipient.
            SendMais.SendRawClient(new Packages.Common.Mail.SendDefaultModels()
            {
                Contact = "atendimento@loyalty.example",
                Logo = loja.Logo,
                StoreId = loja.Id.ToString(),
                From = Settings.SendGrid.EmailFromClientesFelizes,
                Type = "test-email",
                TextFrom = "Test - Loyalty Program",
                StoreName = loja.RazaoSocial,
                WebsiteVisible = "https://loyalty.example",
                Website = Util.LinkWithUtm("https://loyalty.example"),
                Unsubscribe = Settings.UrlDescadastrar(loja.Id, email),
                Template = template,
                Body = template,
                Content = template,
                Subject = titulo,
                IsHtml = true,
                ProgramName = "",
                PointsName = "",
                ButtonName = "",
                BackgroundButtonPoints = "",
                ColorButtonPoints = "",
                HtmlNps = "",
                WebsiteNps = "",
                Attachments = new List<string>(),
                Points = "",
                MemberId = loja.Id.ToString(),
                Title = titulo,
                To = email,
                ToName = loja.PrimeiroNome
            }, this._fileSetings, 1);
        }

        /// <summary>
        /// Returns every template of a store, seeding one default per email type on first call, and
        /// decorates each result with downloaded layout and NPS HTML.
        /// </summary>
        public IEnumerable<TemplateEmailPostgreSql> Listar(TemplateEmailViewModel obj)
        {
            // An empty Guid means no store was given; with no Language the exception gets a null
            // message, so the default exception text is used.
            if (obj.StoreId == new Guid())
                throw new Exception(obj.Language == null ? null : RManagerLang.InformeLojaId(obj.Language));

            // A filter entity carrying only MembroPaiId, so all types for the store are returned.
            var ret = _templateEmailRepository.Listar(new TemplateEmailPostgreSql() { MembroPaiId = obj.StoreId });

            // A null or empty result triggers seeding; once any template exists for the store,
            // missing types are not filled in here (Obter does that per type).
            if (ret == null || ret.Count() == 0)
            {
                // The enums service supplies the list of email types; each item carries its
                // numeric value as a string in Id.
                var tiposEmail = _enumsService.Listar().TipoEmail;

                foreach (var item in tiposEmail)
                {
                    // int.Parse throws on a non-numeric Id; a number that matches no enum member
                    // still casts and then gets "N/A" from all four default tables.
                    SettingsEnum.TipoEmail tipoEmail = (SettingsEnum.TipoEmail)int.Parse(item.Id);

                    // Seeded templates start inactive with NPS on, and record the store id itself
                    // as the responsible account.
                    var model = new TemplateEmailViewModel()
                    {
                        Active = false,
                        StoreId = obj.StoreId,
                        Title = Titulo(tipoEmail),
                        TitleUsa = TituloUsa(tipoEmail),
                        Content = Conteudo(tipoEmail),
                        ContentUsa = ConteudoUsa(tipoEmail),
                        Nps = true,
                        Type = tipoEmail,
                        AccountManager = obj.StoreId.ToString()
                    };

                    // One insert per type, each validated separately; an exception here stops the
                    // loop and leaves the types already inserted in place.
                    Adicionar(model);
                    // Writes the type's description to standard output for each seeded type.
                    Console.WriteLine(item.Descricao);
                }

                // Queries again so the returned list holds the entities as the repository stores
                // them, not the view models just built.
                ret = _templateEmailRepository.Listar(new TemplateEmailPostgreSql() { MembroPaiId = obj.StoreId });
            }

            // Both NPS blocks are downloaded once here and shared by every item, unlike Html
            // below, which is read inside the loop.
            var conteudoNps = Conteudo();
            var conteudoNpsUsa = ConteudoUsa();

            // These values are set only on the returned objects; nothing in this method writes
            // them back through the repository.
            foreach (var item in ret)
            {
                // Each read of Html downloads and minifies the layout again, so a store with N
                // templates costs N downloads.
                item.Html = Html;
                item.ConteudoNps = conteudoNps;
                item.ConteudoNpsUsa = conteudoNpsUsa;
            }

            // Unlike Obter, this leaves HtmlUsa as the repository returned it.
            return ret;
        }

        /// <summary>
        /// Inserts a fresh default for one type and returns the stored template for that store and
        /// type, decorated like the other reads.
        /// </summary>
        public TemplateEmailPostgreSql ResetarTemplate(TemplateEmailViewModel obj)
        {
            // Same empty-store guard as Listar and Obter.
            if (obj.StoreId == new Guid())
                throw new Exception(obj.Language == null ? null : RManagerLang.InformeLojaId(obj.Language));

            // Built from the same default tables and flags as the seeding in Listar and Obter:
            // inactive, NPS on, store id as the responsible account.
            var model = new TemplateEmailViewModel()
            {
                Active = false,
                StoreId = obj.StoreId,
                Title = Titulo(obj.Type),
                TitleUsa = TituloUsa(obj.Type),
                Content = Conteudo(obj.Type),
                ContentUsa = ConteudoUsa(obj.Type),
                Nps = true,
                Type = obj.Type,
                AccountManager = obj.StoreId.ToString()
            };

            // Inserts even if a template of this type already exists; no delete or update happens
            // here.
            Adicionar(model);

            // Reads back by store and type, so the result is whatever the repository's Obter picks
            // for that pair.
            var ret = _templateEmailRepository.Obter(new TemplateEmailPostgreSql() { MembroPaiId = obj.StoreId, Tipo = obj.Type });

            // A null result here raises a NullReferenceException; decoration sets Html and both
            // NPS blocks but not HtmlUsa.
            ret.Html = Html;
            ret.ConteudoNps = Conteudo();
            ret.ConteudoNpsUsa = ConteudoUsa();

            return ret;
        }

        /// <summary>
        /// Returns the template for one store and type, creating the default on first access, so
        /// callers such as EnviarEmailTeste get an entity whenever the repository returns one.
        /// </summary>
        public TemplateEmailPostgreSql Obter(TemplateEmailViewModel obj)
        {
            // Same guard as Listar: an empty store id throws, with a localized message only when
            // Language is set.
            if (obj.StoreId == new Guid())
                throw new Exception(obj.Language == null ? null : RManagerLang.InformeLojaId(obj.Language));

            // Looks up by both store and type, unlike Listar, which filters only by store.
            var ret = _templateEmailRepository.Obter(new TemplateEmailPostgreSql() { MembroPaiId = obj.StoreId, Tipo = obj.Type });

            // Lazy creation: only a missing template is seeded, so existing templates keep their
            // stored title and content.
            if (ret == null)
            {
                var model = new TemplateEmailViewModel()
                {
                    Active = false,
                    StoreId = obj.StoreId,
                    Title = Titulo(obj.Type),
                    TitleUsa = TituloUsa(obj.Type),
                    Content = Conteudo(obj.Type),
                    ContentUsa = ConteudoUsa(obj.Type),
                    Nps = true,
                    Type = obj.Type,
                    AccountManager = obj.StoreId.ToString()
                };

                // The inserted default goes through the same validation as a user-created
                // template.
                Adicionar(model);

                // Queries again instead of using the model, so the caller gets the repository's
                // entity, including whatever the repository fills in on insert.
                ret = _templateEmailRepository.Obter(new TemplateEmailPostgreSql() { MembroPaiId = obj.StoreId, Tipo = obj.Type });
            }

            // Four downloads per call: both layouts and both NPS blocks; up to two more happen
            // above when defaults are built.
            ret.Html = Html;
            ret.HtmlUsa = HtmlUsa;
            ret.ConteudoNps = Conteudo();
            ret.ConteudoNpsUsa = ConteudoUsa();

            return ret;
        }
        #endregion

        #region Metodos Privados
        #region Conteudo
        /// <summary>
        /// No-argument overload: the NPS block HTML, not the per-type content returned by
        /// Conteudo(tipo) below.
        /// </summary>
        private string Conteudo()
        {
            return Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/nps-padrao-v2.html");
        }
        /// <summary>
        /// Same as Conteudo() for the USA NPS block, but built on UrlBase, fixed when the instance
        /// is built, rather than on a fresh read of the environment variable.
        /// </summary>
        private string ConteudoUsa()
        {
            return Util.GetHtmlByUrl(UrlBase + "template/usa/nps-padrao-v2-usa.html");
        }
        /// <summary>
        /// Default Portuguese body for an email type: downloaded HTML for welcome, birthday,
        /// statement, redemption and referral, short text with a %nome% placeholder for the others.
        /// </summary>
        public string Conteudo(SettingsEnum.TipoEmail tipo)
        {
            // Types that match no branch keep "N/A", a non-blank value, so EnviarEmailTeste's
            // blank-content check does not reject them.
            string ret = "N/A";

            //Bem Vindo
            if (SettingsEnum.TipoEmail.Bemvindo == tipo || SettingsEnum.TipoEmail.BemvindoSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/bem-vindo-padrao-v2.html");

            //Recuperar Senha
            if (SettingsEnum.TipoEmail.RecuperarSenha == tipo)
                ret = "Recuperar senha";

            //Aniversario
            if (SettingsEnum.TipoEmail.Aniversario == tipo || SettingsEnum.TipoEmail.AniversarioSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/feliz-aniversario-padrao-v2.html");

            //Extrato
            if (SettingsEnum.TipoEmail.Extrato == tipo || SettingsEnum.TipoEmail.ExtratoSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/saldo-ponto-padrao-v2.html");

            //Resgate
            if (SettingsEnum.TipoEmail.Resgate == tipo)
                ret = Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/template-resgate.html");

            //Tentativa Login
            if (SettingsEnum.TipoEmail.NovoLogin == tipo)
                ret = "N/A";

            //Confirmar Email
            if (SettingsEnum.TipoEmail.ConfirmarEmail == tipo)
                ret = "N/A";

            //Indicacao
            if (SettingsEnum.TipoEmail.Indicacao == tipo)
                ret = Util.GetHtmlByUrl(RManager.GetEnvironmentVariable("url_cdn") + "files/production/full/template/email/template-indicacao.html");

            //Aniversario  Loja
            if (SettingsEnum.TipoEmail.AniversarioLoja == tipo)
                ret = "Olá %nome%, parabéns! Estamos felizes completarmos mais um ano juntos :)";

            //Natal
            if (SettingsEnum.TipoEmail.Natal == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Carnaval
            if (SettingsEnum.TipoEmail.Carnaval == tipo)
                ret = "Olá %nome%, vamos aproveitar o carnaval e curtir as promoções?";

            //Dia das Mulheres
            if (SettingsEnum.TipoEmail.DiaDasMulheres == tipo)
                ret = "Olá %nome%, aproveite esta data tão especial e use e abuse das promoções!";

            //Aniversario do Cliente
            if (SettingsEnum.TipoEmail.AniversarioCliente == tipo)
                ret = "Olá %nome%, parabéns pelo seu dia! Viva cada segundo intensamente!!!";

            //Black Friday
            if (SettingsEnum.TipoEmail.BlackFriday == tipo)
                ret = "Ei %nome%, hoje é um grande, aproveite cada momento!";

            //Pascoa
            if (SettingsEnum.TipoEmail.Pascoa == tipo)
                ret = "Feliz páscoa %nome%!";

            //Frete-gratis
            if (SettingsEnum.TipoEmail.FreteGratis == tipo)
                ret = "Olá %nome%, aproveite o dia do frete grátis e compre sem frete!!!";

            //Dia das mães
            if (SettingsEnum.TipoEmail.DiaDasMaes == tipo)
                ret = "%nome% você é mamãe ou conhece uma mamãe, torne este dia ainda mais especial para esta grande mulher!";

            //Dia dos namorados
            if (SettingsEnum.TipoEmail.DiaDosNamorados == tipo)
                ret = "Olá %nome%, nesta data tão especial, você tem um parceiro ou parceira? É hora de deixa-lo feliz :)";

            //Dia dos pais
            if (SettingsEnum.TipoEmail.DiaDosPais == tipo)
                ret = "%nome% você é papai ou conhece algum? parabenize-o nesta data tão especial!";

            //Dia do consumidor
            if (SettingsEnum.TipoEmail.DiaDoConsumidor == tipo)
                ret = "Olá %nome%, ficamos felizes por tê-lo como nosso cliente e separamos um presente especial para você ;)";

            //Dia das criancas
            if (SettingsEnum.TipoEmail.DiaDasCriancas == tipo)
                ret = "%nome%, este é o momento ideal para presentear aqueles crianças que você gosta ;)";

            //Dia dos solteiros
            if (SettingsEnum.TipoEmail.DiaDosSolteiros == tipo)
                ret = "Oi %nome%, você esta solteiro ou conhece alguém que está? este é o momento de presentea-lo(a)";

            //Christmas Eve
            if (SettingsEnum.TipoEmail.ChristmasEve == tipo)
                ret = "%nome% se você ainda não comprou os presentes de final de ano, este é o momento!!!";

            //Christmas
            if (SettingsEnum.TipoEmail.Christmas == tipo)
                ret = "%nome% aproveite este dia e compre seus presentes!!!";

            //Happy New Year Eve
            if (SettingsEnum.TipoEmail.HappyNewYearEve == tipo)
                ret = "Feliz natal %nome%! Aproveite este momento família!!!";

            //Happy New Year
            if (SettingsEnum.TipoEmail.HappyNewYear == tipo)
                ret = "Feliz ano novo %nome%! Que este novo ano que está por vir, seja melhor e cheio de novos desafios!";

            // The branches are separate ifs, not else-if, so every test runs and the last one that
            // matches sets the result.
            if (SettingsEnum.TipoEmail.DesafioClienteDBC == tipo)
                ret = "Feliz ano novo %nome%! ";

            // Outubro Rosa, Novembro Azul and Dezembro Vermelho share the same text and no %nome%
            // placeholder.
            if (SettingsEnum.TipoEmail.OutubroRosa == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.NovembroAzul == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DezembroVermelho == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            // Like most texts here, %nome% is left in place; EnviarEmailTeste replaces it only in
            // the subject, not in the body.
            if (SettingsEnum.TipoEmail.DiaDosSoldados == tipo)
                ret = "Grande dia soldado %nome%!";

            // Only the five HTML-backed types cause a download; every other type returns without
            // network access.
            return ret;
        }

        /// <summary>
        /// USA counterpart of Conteudo(tipo): the same five HTML-backed types load pages under
        /// template/usa/ via UrlBase, and RecuperarSenha gets English text.
        /// </summary>
        public string ConteudoUsa(SettingsEnum.TipoEmail tipo)
        {
            // Same "N/A" default and same last-match-wins order as Conteudo(tipo).
            string ret = "N/A";

            //Bem Vindo
            if (SettingsEnum.TipoEmail.Bemvindo == tipo || SettingsEnum.TipoEmail.BemvindoSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(UrlBase + "template/usa/bem-vindo-padrao-v2-usa.html");

            //Recuperar Senha
            if (SettingsEnum.TipoEmail.RecuperarSenha == tipo)
                ret = "Recover Password";

            //Aniversario
            if (SettingsEnum.TipoEmail.Aniversario == tipo || SettingsEnum.TipoEmail.AniversarioSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(UrlBase + "template/usa/feliz-aniversario-padrao-v2-usa.html");

            //Extrato
            if (SettingsEnum.TipoEmail.Extrato == tipo || SettingsEnum.TipoEmail.ExtratoSemSaldo == tipo)
                ret = Util.GetHtmlByUrl(UrlBase + "template/usa/saldo-ponto-padrao-v2-usa.html");

            //Resgate
            if (SettingsEnum.TipoEmail.Resgate == tipo)
                ret = Util.GetHtmlByUrl(UrlBase + "template/usa/template-resgate-usa.html");

            //Tentativa Login
            if (SettingsEnum.TipoEmail.NovoLogin == tipo)
                ret = "N/A";

            //Confirmar Email
            if (SettingsEnum.TipoEmail.ConfirmarEmail == tipo)
                ret = "N/A";

            //Indicacao
            if (SettingsEnum.TipoEmail.Indicacao == tipo)
                ret = Util.GetHtmlByUrl(UrlBase + "template/usa/template-indicacao.html");

            //Aniversario  Loja
            if (SettingsEnum.TipoEmail.AniversarioLoja == tipo)
                ret = "Olá %nome%, parabéns! Estamos felizes completarmos mais um ano juntos :)";

            //Natal
            if (SettingsEnum.TipoEmail.Natal == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Carnaval
            if (SettingsEnum.TipoEmail.Carnaval == tipo)
                ret = "Olá %nome%, vamos aproveitar o carnaval e curtir as promoções?";

            //Dia das Mulheres
            if (SettingsEnum.TipoEmail.DiaDasMulheres == tipo)
                ret = "Olá %nome%, aproveite esta data tão especial e use e abuse das promoções!";

            //Aniversario do Cliente
            if (SettingsEnum.TipoEmail.AniversarioCliente == tipo)
                ret = "Olá %nome%, parabéns pelo seu dia! Viva cada segundo intensamente!!!";

            //Black Friday
            if (SettingsEnum.TipoEmail.BlackFriday == tipo)
                ret = "Ei %nome%, hoje é um grande, aproveite cada momento!";

            //Pascoa
            if (SettingsEnum.TipoEmail.Pascoa == tipo)
                ret = "Feliz páscoa %nome%!";

            //Frete-gratis
            if (SettingsEnum.TipoEmail.FreteGratis == tipo)
                ret = "Olá %nome%, aproveite o dia do frete grátis e compre sem frete!!!";

            //Dia das mães
            if (SettingsEnum.TipoEmail.DiaDasMaes == tipo)
                ret = "%nome% você é mamãe ou conhece uma mamãe, torne este dia ainda mais especial para esta grande mulher!";

            //Dia dos namorados
            if (SettingsEnum.TipoEmail.DiaDosNamorados == tipo)
                ret = "Olá %nome%, nesta data tão especial, você tem um parceiro ou parceira? É hora de deixa-lo feliz :)";

            //Dia dos pais
            if (SettingsEnum.TipoEmail.DiaDosPais == tipo)
                ret = "%nome% você é papai ou conhece algum? parabenize-o nesta data tão especial!";

            //Dia do consumidor
            if (SettingsEnum.TipoEmail.DiaDoConsumidor == tipo)
                ret = "Olá %nome%, ficamos felizes por tê-lo como nosso cliente e separamos um presente especial para você ;)";

            //Dia das criancas
            if (SettingsEnum.TipoEmail.DiaDasCriancas == tipo)
                ret = "%nome%, este é o momento ideal para presentear aqueles crianças que você gosta ;)";

            //Dia dos solteiros
            if (SettingsEnum.TipoEmail.DiaDosSolteiros == tipo)
                ret = "Oi %nome%, você esta solteiro ou conhece alguém que está? este é o momento de presentea-lo(a)";

            //Christmas Eve
            if (SettingsEnum.TipoEmail.ChristmasEve == tipo)
                ret = "%nome% se você ainda não comprou os presentes de final de ano, este é o momento!!!";

            //Christmas
            if (SettingsEnum.TipoEmail.Christmas == tipo)
                ret = "%nome% aproveite este dia e compre seus presentes!!!";

            //Happy New Year Eve
            if (SettingsEnum.TipoEmail.HappyNewYearEve == tipo)
                ret = "Feliz natal %nome%! Aproveite este momento família!!!";

            //Happy New Year
            if (SettingsEnum.TipoEmail.HappyNewYear == tipo)
                ret = "Feliz ano novo %nome%! Que este novo ano que está por vir, seja melhor e cheio de novos desafios!";

            // From here on, and for every non-HTML type except RecuperarSenha, the text is the
            // same Portuguese string Conteudo(tipo) returns.
            if (SettingsEnum.TipoEmail.DesafioClienteDBC == tipo)
                ret = "Feliz ano novo %nome%! ";

            if (SettingsEnum.TipoEmail.OutubroRosa == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.NovembroAzul == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DezembroVermelho == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DiaDosSoldados == tipo)
                ret = "Grande dia soldado %nome%!";

            // A download failure in Util.GetHtmlByUrl reaches the caller here; nothing in this
            // method catches it.
            return ret;
        }
        #endregion
        /// <summary>
        /// Default subject line per email type; %nome% in it is replaced with the store's first
        /// name when EnviarEmailTeste sends a test.
        /// </summary>
        private string Titulo(SettingsEnum.TipoEmail tipo)
        {
            // Unknown types, NovoLogin and ConfirmarEmail all end up with "N/A" as their subject.
            string ret = "N/A";

            //Bem Vindo
            if (SettingsEnum.TipoEmail.Bemvindo == tipo || SettingsEnum.TipoEmail.BemvindoSemSaldo == tipo)
                ret = "%nome% seja bem-vindo ao nosso programa de fidelidade!";

            //Recuperar Senha
            if (SettingsEnum.TipoEmail.RecuperarSenha == tipo)
                ret = "Recuperar senha";

            //Aniversario
            if (SettingsEnum.TipoEmail.Aniversario == tipo || SettingsEnum.TipoEmail.AniversarioSemSaldo == tipo)
                ret = "Feliz aniversário %nome%! Te desejamos tudo de bom neste novo ano que se inicia :)";

            //Extrato
            if (SettingsEnum.TipoEmail.Extrato == tipo || SettingsEnum.TipoEmail.ExtratoSemSaldo == tipo)
                ret = "Olá %nome%, consulte seu saldo e veja se já pode trocar por benefícios ;)";

            //Resgate
            if (SettingsEnum.TipoEmail.Resgate == tipo)
                ret = "Resgate concluído com sucesso!";

            //Tentativa Login
            if (SettingsEnum.TipoEmail.NovoLogin == tipo)
                ret = "N/A";

            //Confirmar Email
            if (SettingsEnum.TipoEmail.ConfirmarEmail == tipo)
                ret = "N/A";

            //Indicacao
            if (SettingsEnum.TipoEmail.Indicacao == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Aniversario  Loja
            if (SettingsEnum.TipoEmail.AniversarioLoja == tipo)
                ret = "Olá %nome%, parabéns! Estamos felizes completarmos mais um ano juntos :)";

            //Natal
            if (SettingsEnum.TipoEmail.Natal == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Carnaval
            if (SettingsEnum.TipoEmail.Carnaval == tipo)
                ret = "Olá %nome%, vamos aproveitar o carnaval e curtir as promoções?";

            //Dia das Mulheres
            if (SettingsEnum.TipoEmail.DiaDasMulheres == tipo)
                ret = "Olá %nome%, aproveite esta data tão especial e use e abuse das promoções!";

            //Aniversario do Cliente
            if (SettingsEnum.TipoEmail.AniversarioCliente == tipo)
                ret = "Olá %nome%, parabéns pelo seu dia! Viva cada segundo intensamente!!!";

            //Black Friday
            if (SettingsEnum.TipoEmail.BlackFriday == tipo)
                ret = "Ei %nome%, hoje é um grande, aproveite cada momento!";

            //Pascoa
            if (SettingsEnum.TipoEmail.Pascoa == tipo)
                ret = "Feliz páscoa %nome%!";

            //Frete-gratis
            if (SettingsEnum.TipoEmail.FreteGratis == tipo)
                ret = "Olá %nome%, aproveite o dia do frete grátis e compre sem frete!!!";

            //Dia das mães
            if (SettingsEnum.TipoEmail.DiaDasMaes == tipo)
                ret = "%nome% você é mamãe ou conhece uma mamãe, torne este dia ainda mais especial para esta grande mulher!";

            //Dia dos namorados
            if (SettingsEnum.TipoEmail.DiaDosNamorados == tipo)
                ret = "Olá %nome%, nesta data tão especial, você tem um parceiro ou parceira? É hora de deixa-lo feliz :)";

            //Dia dos pais
            if (SettingsEnum.TipoEmail.DiaDosPais == tipo)
                ret = "%nome% você é papai ou conhece algum? parabenize-o nesta data tão especial!";

            //Dia do consumidor
            if (SettingsEnum.TipoEmail.DiaDoConsumidor == tipo)
                ret = "Olá %nome%, ficamos felizes por tê-lo como nosso cliente e separamos um presente especial para você ;)";

            //Dia das criancas
            if (SettingsEnum.TipoEmail.DiaDasCriancas == tipo)
                ret = "%nome%, este é o momento ideal para presentear aqueles crianças que você gosta ;)";

            //Dia dos solteiros
            if (SettingsEnum.TipoEmail.DiaDosSolteiros == tipo)
                ret = "Oi %nome%, você esta solteiro ou conhece alguém que está? este é o momento de presentea-lo(a)";

            //Christmas Eve
            if (SettingsEnum.TipoEmail.ChristmasEve == tipo)
                ret = "%nome% se você ainda não comprou os presentes de final de ano, este é o momento!!!";

            //Christmas
            if (SettingsEnum.TipoEmail.Christmas == tipo)
                ret = "%nome% aproveite este dia e compre seus presentes!!!";

            //Happy New Year Eve
            if (SettingsEnum.TipoEmail.HappyNewYearEve == tipo)
                ret = "Feliz natal %nome%! Aproveite este momento família!!!";

            //Happy New Year
            if (SettingsEnum.TipoEmail.HappyNewYear == tipo)
                ret = "Feliz ano novo %nome%! Que este novo ano que está por vir, seja melhor e cheio de novos desafios!";

            // The chain runs to the end with no early return, so a type listed twice would get the
            // text of its last branch.
            if (SettingsEnum.TipoEmail.DesafioClienteDBC == tipo)
                ret = "Feliz ano novo %nome%! ";

            if (SettingsEnum.TipoEmail.OutubroRosa == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.NovembroAzul == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DezembroVermelho == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DiaDosSoldados == tipo)
                ret = "Grande dia soldado %nome%!";

            return ret;
        }

        /// <summary>
        /// USA subject table; apart from DesafioClienteDBC below, every entry is the same
        /// Portuguese text Titulo returns.
        /// </summary>
        private string TituloUsa(SettingsEnum.TipoEmail tipo)
        {
            // Same default and matching rules as Titulo; no entry here downloads anything.
            string ret = "N/A";

            //Bem Vindo
            if (SettingsEnum.TipoEmail.Bemvindo == tipo || SettingsEnum.TipoEmail.BemvindoSemSaldo == tipo)
                ret = "%nome% seja bem-vindo ao nosso programa de fidelidade!";

            //Recuperar Senha
            if (SettingsEnum.TipoEmail.RecuperarSenha == tipo)
                ret = "Recuperar senha";

            //Aniversario
            if (SettingsEnum.TipoEmail.Aniversario == tipo || SettingsEnum.TipoEmail.AniversarioSemSaldo == tipo)
                ret = "Feliz aniversário %nome%! Te desejamos tudo de bom neste novo ano que se inicia :)";

            //Extrato
            if (SettingsEnum.TipoEmail.Extrato == tipo || SettingsEnum.TipoEmail.ExtratoSemSaldo == tipo)
                ret = "Olá %nome%, consulte seu saldo e veja se já pode trocar por benefícios ;)";

            //Resgate
            if (SettingsEnum.TipoEmail.Resgate == tipo)
                ret = "Resgate concluído com sucesso!";

            //Tentativa Login
            if (SettingsEnum.TipoEmail.NovoLogin == tipo)
                ret = "N/A";

            //Confirmar Email
            if (SettingsEnum.TipoEmail.ConfirmarEmail == tipo)
                ret = "N/A";

            //Indicacao
            if (SettingsEnum.TipoEmail.Indicacao == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Aniversario  Loja
            if (SettingsEnum.TipoEmail.AniversarioLoja == tipo)
                ret = "Olá %nome%, parabéns! Estamos felizes completarmos mais um ano juntos :)";

            //Natal
            if (SettingsEnum.TipoEmail.Natal == tipo)
                ret = "Olá, esta é minha loja preferida!";

            //Carnaval
            if (SettingsEnum.TipoEmail.Carnaval == tipo)
                ret = "Olá %nome%, vamos aproveitar o carnaval e curtir as promoções?";

            //Dia das Mulheres
            if (SettingsEnum.TipoEmail.DiaDasMulheres == tipo)
                ret = "Olá %nome%, aproveite esta data tão especial e use e abuse das promoções!";

            //Aniversario do Cliente
            if (SettingsEnum.TipoEmail.AniversarioCliente == tipo)
                ret = "Olá %nome%, parabéns pelo seu dia! Viva cada segundo intensamente!!!";

            //Black Friday
            if (SettingsEnum.TipoEmail.BlackFriday == tipo)
                ret = "Ei %nome%, hoje é um grande, aproveite cada momento!";

            //Pascoa
            if (SettingsEnum.TipoEmail.Pascoa == tipo)
                ret = "Feliz páscoa %nome%!";

            //Frete-gratis
            if (SettingsEnum.TipoEmail.FreteGratis == tipo)
                ret = "Olá %nome%, aproveite o dia do frete grátis e compre sem frete!!!";

            //Dia das mães
            if (SettingsEnum.TipoEmail.DiaDasMaes == tipo)
                ret = "%nome% você é mamãe ou conhece uma mamãe, torne este dia ainda mais especial para esta grande mulher!";

            //Dia dos namorados
            if (SettingsEnum.TipoEmail.DiaDosNamorados == tipo)
                ret = "Olá %nome%, nesta data tão especial, você tem um parceiro ou parceira? É hora de deixa-lo feliz :)";

            //Dia dos pais
            if (SettingsEnum.TipoEmail.DiaDosPais == tipo)
                ret = "%nome% você é papai ou conhece algum? parabenize-o nesta data tão especial!";

            //Dia do consumidor
            if (SettingsEnum.TipoEmail.DiaDoConsumidor == tipo)
                ret = "Olá %nome%, ficamos felizes por tê-lo como nosso cliente e separamos um presente especial para você ;)";

            //Dia das criancas
            if (SettingsEnum.TipoEmail.DiaDasCriancas == tipo)
                ret = "%nome%, este é o momento ideal para presentear aqueles crianças que você gosta ;)";

            //Dia dos solteiros
            if (SettingsEnum.TipoEmail.DiaDosSolteiros == tipo)
                ret = "Oi %nome%, você esta solteiro ou conhece alguém que está? este é o momento de presentea-lo(a)";

            //Christmas Eve
            if (SettingsEnum.TipoEmail.ChristmasEve == tipo)
                ret = "%nome% se você ainda não comprou os presentes de final de ano, este é o momento!!!";

            //Christmas
            if (SettingsEnum.TipoEmail.Christmas == tipo)
                ret = "%nome% aproveite este dia e compre seus presentes!!!";

            //Happy New Year Eve
            if (SettingsEnum.TipoEmail.HappyNewYearEve == tipo)
                ret = "Feliz natal %nome%! Aproveite este momento família!!!";

            //Happy New Year
            if (SettingsEnum.TipoEmail.HappyNewYear == tipo)
                ret = "Feliz ano novo %nome%! Que este novo ano que está por vir, seja melhor e cheio de novos desafios!";

            // The one entry that differs from Titulo: the same greeting without the trailing
            // space.
            if (SettingsEnum.TipoEmail.DesafioClienteDBC == tipo)
                ret = "Feliz ano novo %nome%!";

            if (SettingsEnum.TipoEmail.OutubroRosa == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.NovembroAzul == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DezembroVermelho == tipo)
                ret = "Consciente-ze e ajude outras pessoas neste mês tão especial!";

            if (SettingsEnum.TipoEmail.DiaDosSoldados == tipo)
                ret = "Grande dia soldado %nome%!";

            // The returned text goes into TitleUsa of the view model that Listar, ResetarTemplate
            // and Obter pass to Adicionar.
            return ret;
        }
        #endregion
    }
}
