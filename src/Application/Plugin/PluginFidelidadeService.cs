/*
 * Builds and publishes the storefront assets of a loyalty program for one store.
 * CustomizarFidelidade loads the store's rules, store record, referral and quiz settings,
 * integrations and app record into instance fields. The private helpers then read those fields to
 * turn text and HTML templates into finished pages, JSON settings, CSS and JavaScript loader
 * scripts. Each result is posted through the inherited _cdnsClient under store-specific paths.
 * Shared settings files are posted once per call, and the SDK scripts and widget HTML once per
 * active integration. The helpers take nearly all their input from the fields, so they only work
 * after CustomizarFidelidade has filled them.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LordaVio.Shared.Domain.Application.Plugin
{
    /// <summary>
    /// Holds per-call state in instance fields instead of passing it between methods. Two
    /// concurrent CustomizarFidelidade calls on the same instance would therefore overwrite each
    /// other's loaded data and the shared pluginCustomizar.
    /// </summary>
    public class PluginFidelidadeService : BasePluginService, IPluginService
    {
        /// <summary>
        /// Data-access services injected by the constructor and used only inside
        /// CustomizarFidelidade to load the store's records, and by ObterLinguas and ObterHtmlLgpd
        /// for words and the LGPD text.
        /// </summary>
        private readonly IRegrasService _regrasService;
        private readonly ILojaDetalheService _lojaDetalheService;
        private readonly IMeusAplicativosService _meusAplicativosService;
        private readonly ILojaService _lojaService;
        private readonly IIntegracaoService _integracaoService;
        private readonly ILojaIndicacaoService _lojaIndicacaoService;
        private readonly ILojaQuizService _lojaQuizService;
        private readonly IConfiguracaoGeralService _configuracaoGeralService;
        private readonly ILinguasService _linguasService;

        /// <summary>
        /// Per-call snapshot of the store's data, assigned at the start of CustomizarFidelidade.
        /// Every Obter*, Criar* and menu helper reads these fields, so they must be set before any
        /// helper runs.
        /// </summary>
        private LojaDetalhePostgreSql lojaDetalhePostgreSql;
        private IList<RegrasPontosExtraFidelidadePostgreSql> regrasPontosExtraFidelidadePostgreSqls;
        private RegrasCustomizacaoFidelidadePostgreSql customizacaoFidelidadePostgreSql;
        private LojaPostgreSql lojaPostgreSql;
        private IEnumerable<IntegracaoPostgreSql> integracaoPostgreSqls;
        private IList<RegrasCustomizacaoMenuFidelidadePostgreSql> regrasCustomizacaoMenuFidelidadePostgreSqls;
        private MeusAplicativosPostgreSql meusAplicativosPostgreSql;
        private RegrasPontosMaisDinheiroFidelidadePostgreSql regrasPontosMaisDinheiroFidelidadePostgreSql;
        private RegrasPaginaExtraFidelidadePostgreSql regrasPaginaExtraFidelidadePostgreSql;
        private RegrasPontosNoCatalogoFidelidadePostgreSql regrasPontosNoCatalogoFidelidadePostgreSql;
        private RegrasFidelidadePostgreSql regrasFidelidadePostgreSql;
        private IList<RegrasGamificacaoFidelidadePostgreSql> regrasGamificacaoFidelidadePostgreSql;
        private LojaIndicacaoPostgreSql lojaIndicacaoPostgreSql;
        private LojaQuizPostgreSql lojaQuizPostgreSql;

        /// <summary>
        /// Created once in the constructor and reused by every call on this instance.
        /// CustomizarFidelidade overwrites its properties each time, and CriarWidgetDefault and the
        /// publish steps read the finished values back.
        /// </summary>
        private PluginCustomizarViewModel pluginCustomizar;
        /// <summary>
        /// Read from the "widget_local" environment variable once, when the instance is created.
        /// </summary>
        private readonly string _path = RManager.GetEnvironmentVariable("widget_local");

        /// <summary>
        /// Stores the injected services. It also creates the single PluginCustomizarViewModel that
        /// later calls fill in, so that object exists before CustomizarFidelidade sets its
        /// properties.
        /// </summary>
        public PluginFidelidadeService(
            IRegrasService regrasService,
            ILojaDetalheService lojaDetalheService,
            IMeusAplicativosService meusAplicativosService,
            ILojaService lojaService,
            ILojaQuizService lojaQuizService,
            IIntegracaoService integracaoService,
            ILojaIndicacaoService lojaIndicacaoService,
            IConfiguracaoGeralService configuracaoGeralService,
            ILinguasService linguasService
            )
        {
            _regrasService = regrasService;
            _lojaDetalheService = lojaDetalheService;
            _meusAplicativosService = meusAplicativosService;
            _lojaService = lojaService;
            _integracaoService = integracaoService;
            _lojaIndicacaoService = lojaIndicacaoService;
            _lojaQuizService = lojaQuizService;
            _linguasService = linguasService;
            _configuracaoGeralService = configuracaoGeralService;

            pluginCustomizar = new PluginCustomizarViewModel();
        }

        /// <summary>
        /// Reports the loyalty app type. CustomizarFidelidade uses the same enum value to query the
        /// rules and the app record, so all lookups stay on the loyalty program.
        /// </summary>
        public SettingsEnum.App App => SettingsEnum.App.Fidelidade;

        /// <summary>
        /// Runs the whole publish pipeline for the store membroPaiId. It loads data, builds the
        /// customization values, derives HTML fragments and JSON, and then posts CSS, JSON and HTML
        /// files, followed by per-integration SDK scripts and widget HTML. responsavelCadastro is
        /// used only when the app record has to be created. Missing rules or store, or an inactive
        /// app, stop the call with an exception before anything is uploaded. Failures in the
        /// per-integration loop are printed and swallowed, so uploads made before them stay
        /// published.
        /// </summary>
        public override void CustomizarFidelidade(Guid membroPaiId, string responsavelCadastro)
        {
            try
            {
                // Rules are requested for this store and the loyalty app only. The returned object
                // carries the nested Regras tree that the following assignments unpack into
                // fields.
                var regras = _regrasService.Obter(new RegraViewModel
                {
                    StoreId = membroPaiId,
                    App = SettingsEnum.App.Fidelidade
                });
                // Without rules none of the customization fields can be filled, so the call stops
                // here before any other lookup or upload.
                if (regras == null) throw new Exception("Atualize as regras e customizações do programa.");
                // The store record supplies RazaoSocial, Apelido and Id, which the regulations and
                // the widget HTML use. A missing store aborts the call.
                lojaPostgreSql = _lojaService.ObterPorId(membroPaiId);
                if (lojaPostgreSql == null) throw new Exception("Nenhum loja encontrada.");
                // Referral settings may come back null. ObterRegulamento and ObterRegulamentoUsa
                // check for null and then blank out %pontos-indicacao%.
                lojaIndicacaoPostgreSql = _lojaIndicacaoService.Obter(new LojaIndicacaoViewModel
                {
                    StoreId = membroPaiId
                });
                // Asks for the quiz of the points-based survey type, passing the enum's integer
                // value through GetHashCode. A null result is tolerated by every helper that reads
                // lojaQuizPostgreSql.
                lojaQuizPostgreSql = _lojaQuizService.Obter(new LojaQuizViewModel
                {
                    StoreId = membroPaiId,
                    Type = SettingsEnum.TipoPesquisa.PorPontos.GetHashCode()
                });
                // The integration list drives the per-partner publish loop at the end, and it
                // supplies the site domain used by the regulations.
                integracaoPostgreSqls = _integracaoService.Listar(new IntegracaoViewModel() { StoreId = membroPaiId });
                // Unpacks the nested rule objects into fields so the helpers can reach them
                // directly. The code reads these nested objects without null checks here and
                // later, so the rules object must contain them.
                regrasFidelidadePostgreSql = regras.Regras;
                customizacaoFidelidadePostgreSql = regrasFidelidadePostgreSql.Customizacao;
                regrasGamificacaoFidelidadePostgreSql = regrasFidelidadePostgreSql.Gamificacao;
                regrasPontosMaisDinheiroFidelidadePostgreSql = regrasFidelidadePostgreSql.PontosMaisDinheiro;
                regrasPaginaExtraFidelidadePostgreSql = regrasFidelidadePostgreSql.PaginaExtra;
                regrasPontosNoCatalogoFidelidadePostgreSql = regrasFidelidadePostgreSql.PontosNoCatalogo;
                // Store details provide the contact data, the custom regulation, help and GDPR
                // texts that the Obter* helpers fall back from.
                lojaDetalhePostgreSql = _lojaDetalheService.Obter(new LojaDetalheViewModel
                {
                    StoreId = membroPaiId
                });
                // Looks up the store's loyalty app record. Its Ativo flag later decides whether
                // the call may continue and whether the SDK scripts load the widget at all.
                meusAplicativosPostgreSql = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql
                {
                    Tipo = SettingsEnum.App.Fidelidade,
                    MembroPaiId = membroPaiId
                });
                regrasPontosExtraFidelidadePostgreSqls = regrasFidelidadePostgreSql.PontosExtra;
                regrasCustomizacaoMenuFidelidadePostgreSqls = regrasFidelidadePostgreSql.Customizacao.MenuApp;
                // First publish for a store: an active app record is created, tagged with
                // responsavelCadastro, so a store without one is enabled automatically.
                if (meusAplicativosPostgreSql == null)
                {
                    _meusAplicativosService.Adicionar(new MeusAplicativosPostgreSql
                    {
                        MembroPaiId = membroPaiId,
                        Ativo = true,
                        Tipo = SettingsEnum.App.Fidelidade,
                        ResponsavelCadastro = responsavelCadastro
                    });

                    // Reads the record back after adding it, so the following Ativo check and the
                    // JSON use the stored values rather than the object that was sent.
                    meusAplicativosPostgreSql = _meusAplicativosService.Obter(new MeusAplicativosPostgreSql
                    {
                        Tipo = SettingsEnum.App.Fidelidade,
                        MembroPaiId = membroPaiId
                    });
                }

                // A store that has the app but switched it off gets no new files. The exception
                // leaves the previously published assets untouched.
                if (!meusAplicativosPostgreSql.Ativo) throw new Exception("Programa inativo, verifique.");

                // A blank home text falls back to a fixed welcome sentence, so the %text-home%
                // placeholder is never left empty.
                pluginCustomizar.TextoHome = !string.IsNullOrWhiteSpace(customizacaoFidelidadePostgreSql.TextoHome) ? customizacaoFidelidadePostgreSql.TextoHome : "Seja bem vindo ao nosso programa de fidelidade!";
                // Strips any "!important" suffix from the stored button colour, because the value
                // is placed inside CSS and HTML templates that add their own rules. Example:
                // "#112233 !important" becomes "#112233". A blank value falls back to "#e53439",
                // and the text colour on the next line falls back to "#ffffff".
                pluginCustomizar.Background = string.IsNullOrWhiteSpace(customizacaoFidelidadePostgreSql.CorBotao) ? "#e53439" : customizacaoFidelidadePostgreSql.CorBotao.Replace("!important", "").Trim();
                pluginCustomizar.Color = string.IsNullOrWhiteSpace(customizacaoFidelidadePostgreSql.CorTexto) ? "#ffffff" : customizacaoFidelidadePostgreSql.CorTexto.Replace("!important", "").Trim();
                // Posicao may be stored as a comma pair, and only the part after the first comma
                // is kept. Example: "bottom,right" gives "right", while "left" stays "left". The
                // call to Contains means a null Posicao throws and ends the call.
                pluginCustomizar.Posicao = customizacaoFidelidadePostgreSql.Posicao.Contains(",") ? customizacaoFidelidadePostgreSql.Posicao.Split(',')[1] : customizacaoFidelidadePostgreSql.Posicao;
                // A blank banner uses the platform default image. BannerHome then falls back first
                // to the stored Banner and, if that is null, to the same default.
                pluginCustomizar.Banner = string.IsNullOrWhiteSpace(customizacaoFidelidadePostgreSql.Banner) ? Settings.SemBannerProgramaFidelidade : customizacaoFidelidadePostgreSql.Banner;
                // The fallback uses the raw stored Banner rather than pluginCustomizar.Banner. A
                // whitespace-only Banner therefore passes through here, and only the null check on
                // the next line catches a null one.
                pluginCustomizar.BannerHome = !string.IsNullOrWhiteSpace(customizacaoFidelidadePostgreSql.BannerHome) ? customizacaoFidelidadePostgreSql.BannerHome : customizacaoFidelidadePostgreSql.Banner;
                pluginCustomizar.BannerHome = pluginCustomizar.BannerHome ?? Settings.SemBannerProgramaFidelidade;

                // These fragments must be built after all the fields above are set, because each
                // helper reads the rules, store, referral, quiz and integration fields.
                // CriarWidgetDefault later injects the finished fragments into every widget HTML.
                pluginCustomizar.Regulamento = ObterRegulamento();
                pluginCustomizar.RegulamentoUsa = ObterRegulamentoUsa();
                pluginCustomizar.Ajuda = ObterAjuda();
                pluginCustomizar.AjudaUsa = ObterAjudaUsa();
                // The Brazilian privacy text comes from the general configuration shared by all
                // stores. The English GDPR text comes from this store's details, with a
                // placeholder fallback.
                pluginCustomizar.Lgpd = ObterHtmlLgpd();
                pluginCustomizar.GdprUsa = ObterHtmlGdpr();

                // Flat settings object that is serialized twice. It is published on its own as the
                // "trade" JSON and nested as Configuracoes inside the "trade-settings" JSON.
                // Property names are converted to camelCase at serialization, so these names are
                // the keys that clients read. The hideInPages key carries membroPaiId.
                dynamic jsonConfiguracoes =
                    new
                    {
                        position = pluginCustomizar.Posicao,
                        background = pluginCustomizar.Background,
                        color = pluginCustomizar.Color,
                        icon = customizacaoFidelidadePostgreSql.Icone,
                        progranName = customizacaoFidelidadePostgreSql.NomePrograma,
                        pointsName = customizacaoFidelidadePostgreSql.NomePontos,
                        storeName = lojaPostgreSql.RazaoSocial,
                        animated = customizacaoFidelidadePostgreSql.ClassAnimado,
                        classanimatedtext = customizacaoFidelidadePostgreSql.ClassTextoAnimado,
                        textmobilebutton = customizacaoFidelidadePostgreSql.TextoBotaoMobile,
                        hideproduct = customizacaoFidelidadePostgreSql.OcultarProduto,
                        hidecoupon = customizacaoFidelidadePostgreSql.OcultarCupom,
                        hideDesktop = customizacaoFidelidadePostgreSql.OcultarDesktop,
                        hideMobile = customizacaoFidelidadePostgreSql.OcultarMobile,
                        hideicon = customizacaoFidelidadePostgreSql.OcultarIcone,
                        hidetext = customizacaoFidelidadePostgreSql.OcultarTexto,
                        appActive = meusAplicativosPostgreSql.Ativo,
                        hideInPages = membroPaiId,
                        email = lojaDetalhePostgreSql.ContatoEmailCliente,
                        telefone = lojaDetalhePostgreSql.ContatoTelefonicoCliente,
                        isMoneyPoint = regrasFidelidadePostgreSql.PontosMaisDinheiro,
                        percentage = regrasFidelidadePostgreSql.PorcentagemDeConversao,
                        isAmountPoint = regrasFidelidadePostgreSql.PontuarBaseadoEmValor,
                        regraPontosMaisDinheiroFidelidadePostgreSql = regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo,
                        regraPaginaExtraFidelidadePostgreSql = regrasPaginaExtraFidelidadePostgreSql.Ativo,
                        regrasPontosExtraFidelidadePostgreSqls = regrasFidelidadePostgreSql.PontosExtra,
                        regrasNivelFidelidadePostgreSqls = regrasFidelidadePostgreSql.Niveis,
                        regrasMeioDePagamentoFidelidadePostgreSqls = regrasFidelidadePostgreSql.MetodoDePagamento
                    };

                // Called with an empty template only for its side effect. ObterMenu downloads each
                // menu icon and writes the coloured SVG into the Svg property of the matching menu
                // entries. Those entries are serialized as Menu inside objCont below, so this call
                // must come before objCont is built. Replacements on the empty string change
                // nothing.
                ObterMenu(string.Empty, pluginCustomizar.Background);

                // The CSS is built from the shared default stylesheet with this store's background
                // and text colours substituted, and posted under the store's css/v2 folder. The
                // name comes from Settings.TemplateAppNome with its extension removed, and
                // CdnsModels carries "css" as the extension separately.
                var pathPublishCss = Settings.File.CaminhoVirtualCdn(membroPaiId, "css/v2");
                var nameCss = Util.RemoveExtension(Settings.TemplateAppNome(membroPaiId, "html"));
                var fileNameCss = $"{pathPublishCss}{nameCss}.css";
                var objCdnCss = new CdnsModels()
                {
                    Extension = "css",
                    Name = nameCss,
                    Path = pathPublishCss,
                    Content = Util.ReplaceAlphabetsSpecial(ObterCss(pluginCustomizar.Background, pluginCustomizar.Color))
                };

                // The returned Https address is needed immediately below, where it becomes the
                // cssFile entry of the settings JSON.
                var resultCdnCss = _cdnsClient.Post(objCdnCss);

                // Full settings document for the client. It holds the flat configuration, the menu
                // entries with the Svg set above, the raw customization and rules, and the
                // referral and quiz settings. cssFile appends the current tick count as a query
                // value, so each publish yields a new URL that differs from the cached one.
                dynamic objCont = new
                {
                    Configuracoes = jsonConfiguracoes,
                    Menu = regrasCustomizacaoMenuFidelidadePostgreSqls,
                    Customizacao = customizacaoFidelidadePostgreSql,
                    Regras = regrasFidelidadePostgreSql,
                    IndicacaoConfiguracao = lojaIndicacaoPostgreSql,
                    Quiz = lojaQuizPostgreSql,
                    cssFile = $"{resultCdnCss.Https}?ver={DateTime.Now.Ticks}"
                };

                // Publishes only the flat configuration as the "trade" JSON in settings/v2. It
                // shares the folder with the full "trade-settings" document posted next.
                var pathPublishJson = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameJson = Util.RemoveExtension(Settings.TemplateAppNome("trade", "html"));
                var fileNameJson = $"{pathPublishJson}{nameJson}.json";
                var objCdnJson = new CdnsModels()
                {
                    Extension = "json",
                    Name = nameJson,
                    Path = pathPublishJson,
                    Content = ObterConfiguracoes(jsonConfiguracoes)
                };

                var resultCdnJson = _cdnsClient.Post(objCdnJson);

                // Serialized once and reused as the content of the trade-settings file.
                string retorno = ObterConfiguracoes(objCont);

                var pathPublishJsonConfig = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameJsonConfig = Util.RemoveExtension(Settings.TemplateAppNome("trade-settings", "html"));
                var fileNameJsonConfig = $"{pathPublishJsonConfig}{nameJsonConfig}.json";
                var objCdnJsonConfig = new CdnsModels()
                {
                    Extension = "json",
                    Name = nameJsonConfig,
                    Path = pathPublishJsonConfig,
                    Content = retorno
                };

                var resultCdnJsonConfig = _cdnsClient.Post(objCdnJsonConfig);

                // The next six uploads all go to the same settings/v2 folder. Each posts one
                // ready-made HTML text from pluginCustomizar under a fixed base name: Brazilian
                // and English regulation, LGPD and GDPR, and Brazilian and English help.
                var pathPublishRegulamentoBR = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameRegulamentoBR = Util.RemoveExtension(Settings.TemplateAppNome("regulation", "html"));
                var fileNameHtmlBR = $"{pathPublishRegulamentoBR}{nameRegulamentoBR}.html";
                var objCdnRegulamentoBR = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameRegulamentoBR,
                    Path = pathPublishRegulamentoBR,
                    Content = pluginCustomizar.Regulamento
                };

                var resultCdnRegulamentoBR = _cdnsClient.Post(objCdnRegulamentoBR);

                var pathPublishRegulamentoUsa = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameRegulamentoUsa = Util.RemoveExtension(Settings.TemplateAppNome("regulation-usa", "html"));
                var fileNameHtmlUsa = $"{pathPublishRegulamentoUsa}{nameRegulamentoUsa}.html";
                var objCdnRegulamentoUsa = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameRegulamentoUsa,
                    Path = pathPublishRegulamentoUsa,
                    Content = pluginCustomizar.RegulamentoUsa
                };

                var resultCdnRegulamentoUsa = _cdnsClient.Post(objCdnRegulamentoUsa);

                // Publishes the Brazilian privacy page built from the general LGPD configuration
                // value.
                var pathPublishLgpdBr = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameLgpdBr = Util.RemoveExtension(Settings.TemplateAppNome("lgpd", "html"));
                var fileNameLgpdBr = $"{pathPublishLgpdBr}{nameLgpdBr}.html";
                var objCdnLgpdBr = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameLgpdBr,
                    Path = pathPublishLgpdBr,
                    Content = pluginCustomizar.Lgpd
                };

                var resultCdnLgpdBr = _cdnsClient.Post(objCdnLgpdBr);

                // Publishes the English privacy page, which shows "Coming soon..." when the store
                // has no GDPR text.
                var pathPublishLgpdUsa = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameLgpdUsa = Util.RemoveExtension(Settings.TemplateAppNome("gdpr-usa", "html"));
                var fileNameLgpdUsa = $"{pathPublishLgpdUsa}{nameLgpdUsa}.html";
                var objCdnLgpdUsa = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameLgpdUsa,
                    Path = pathPublishLgpdUsa,
                    Content = pluginCustomizar.GdprUsa
                };

                var resultCdnLgpdUsa = _cdnsClient.Post(objCdnLgpdUsa);

                // Publishes the Brazilian help page, either the store's own help text or the
                // shared FAQ fetched from Settings.FaqFidelidade.
                var pathPublishAjudaBr = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameAjudaBr = Util.RemoveExtension(Settings.TemplateAppNome("help", "html"));
                var fileNameAjudaBr = $"{pathPublishAjudaBr}{nameAjudaBr}.html";
                var objCdnAjudaBr = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameAjudaBr,
                    Path = pathPublishAjudaBr,
                    Content = pluginCustomizar.Ajuda
                };

                var resultCdnAjudaBr = _cdnsClient.Post(objCdnAjudaBr);

                var pathPublishAjudaUsa = Settings.File.CaminhoVirtualCdn(membroPaiId, "settings/v2");
                var nameAjudaUsa = Util.RemoveExtension(Settings.TemplateAppNome("help-usa", "html"));
                var fileNameAjudaUsa = $"{pathPublishAjudaUsa}{nameAjudaUsa}.html";
                var objCdnAjudaUsa = new CdnsModels()
                {
                    Extension = "html",
                    Name = nameAjudaUsa,
                    Path = pathPublishAjudaUsa,
                    Content = pluginCustomizar.AjudaUsa
                };

                var resultCdnAjudaUsa = _cdnsClient.Post(objCdnAjudaUsa);

                // Inner guard for the per-integration uploads. An exception in any partner's SDK
                // or HTML generation is written to the console and stops the remaining partners,
                // but it does not reach the caller. Everything posted before it stays published.
                try
                {
                    // Only active integrations get scripts and widget HTML. Inactive ones keep
                    // whatever was published for them before, and with no active integrations the
                    // loop does nothing.
                    foreach (var integracaoDominio in integracaoPostgreSqls.Where(x => x.Ativo))
                    {
                        // The full and basic SDK scripts of a partner share the folder
                        // {GrupoParceiroId}/fidelidade/v2/js under the store's path and use fixed
                        // names "sdk" and "sdk-basic". A new publish therefore replaces the same
                        // URLs that storefronts already reference.
                        var pathPublishSdkFull = Settings.File.CaminhoVirtualCdn(membroPaiId, $"{integracaoDominio.GrupoParceiroId}/fidelidade/v2/js");
                        var nameSdkFull = $"sdk";
                        var fileNameSdkFull = $"{pathPublishSdkFull}{nameSdkFull}.js";
                        // The full loader also receives the integration's AutenticacaoUnica flag,
                        // which decides whether the authentication script is injected. The basic
                        // loader does not take this flag.
                        var objCdnSdkFull = new CdnsModels()
                        {
                            Extension = "js",
                            Name = nameSdkFull,
                            Path = pathPublishSdkFull,
                            Content = ObterJsonSdk(membroPaiId, integracaoDominio.GrupoParceiroId, pluginCustomizar.Background, pluginCustomizar.Color, pluginCustomizar.Posicao, integracaoDominio.AutenticacaoUnica)
                        };

                        var resultCdnSdkFull = _cdnsClient.Post(objCdnSdkFull);

                        var pathPublishSdkBasic = Settings.File.CaminhoVirtualCdn(membroPaiId, $"{integracaoDominio.GrupoParceiroId}/fidelidade/v2/js");
                        var nameSdkBasic = $"sdk-basic";
                        var fileNameSdkBasic = $"{pathPublishSdkBasic}{nameSdkBasic}.js";
                        var objCdnSdkBasic = new CdnsModels()
                        {
                            Extension = "js",
                            Name = nameSdkBasic,
                            Path = pathPublishSdkBasic,
                            Content = ObterJsonSdkBasico(membroPaiId, integracaoDominio.GrupoParceiroId, pluginCustomizar.Background, pluginCustomizar.Color, pluginCustomizar.Posicao)
                        };

                        var resultCdnSdkBasic = _cdnsClient.Post(objCdnSdkBasic);

                        // The widget HTML uses a different folder layout,
                        // fidelidade/v2/{GrupoParceiroId}, and a name built from the store Id.
                        // CriarWidgetDefault builds it from the template, with the partner id
                        // written into %partner-id%.
                        var pathPublishHtml = Settings.File.CaminhoVirtualCdn(membroPaiId, $"fidelidade/v2/{integracaoDominio.GrupoParceiroId}");
                        var nameHtml = Util.RemoveExtension(Settings.TemplateAppNome(membroPaiId, "html"));
                        var fileNameHtml = $"{pathPublishHtml}{nameHtml}.html";
                        var objCdnHtml = new CdnsModels()
                        {
                            Extension = "html",
                            Name = nameHtml,
                            Path = pathPublishHtml,
                            Content = CriarWidgetDefault(integracaoDominio.GrupoParceiroId.ToString())
                        };

                        var resultCdnHtml = _cdnsClient.Post(objCdnHtml);

                        // Prints the address of each published widget page as progress output.
                        Console.WriteLine(resultCdnHtml.Https);
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is kept, and the exception is not passed on. Callers cannot
                    // tell that some partners were skipped.
                    Console.WriteLine(ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Passes the failures of the earlier steps, such as the missing rules, store or
                // active app, on to the caller. Files posted before the failure are not removed.
                throw ex;
            }
        }

        /// <summary>
        /// Fills the downloaded widget template for one partner by plain string replacement. Every
        /// placeholder is a %name% token replaced at all of its occurrences, so later steps also
        /// rewrite tokens inside text inserted by earlier steps. A token that is not in the
        /// template is simply ignored. The result goes through Util.ReplaceAlphabetsSpecial before
        /// it is returned.
        /// </summary>
        private string CriarWidgetDefault(string parceiroId)
        {
            // The template already passes through ObterMenu and ObterPontosExtras inside
            // ObterHtmlTemplate, so menu and extra-points tokens are resolved before the
            // replacements below.
            var widgetDefault = ObterHtmlTemplate(pluginCustomizar.Background);

            // The regulation, help and LGPD fragments are inserted first. Tokens such as %sualoja%
            // or %nome-pontos% that remain in them, for instance in the shared LGPD text, are then
            // filled by the later replacements in this method.
            widgetDefault = widgetDefault.Replace("%regulation%", pluginCustomizar.Regulamento);
            widgetDefault = widgetDefault.Replace("%help%", pluginCustomizar.Ajuda);
            widgetDefault = widgetDefault.Replace("%lgpd%", pluginCustomizar.Lgpd);
            widgetDefault = widgetDefault.Replace("%background%", pluginCustomizar.Background);
            widgetDefault = widgetDefault.Replace("%icon%", customizacaoFidelidadePostgreSql.Icone);
            widgetDefault = widgetDefault.Replace("%name%", customizacaoFidelidadePostgreSql.NomePrograma);
            widgetDefault = widgetDefault.Replace("%text-home%", pluginCustomizar.TextoHome);
            widgetDefault = widgetDefault.Replace("%description%", customizacaoFidelidadePostgreSql.CorBotao);
            // When the store Id is set, %store% gets the store's Apelido. Only an empty Guid
            // writes the Id text instead, which is all zeros.
            widgetDefault = widgetDefault.Replace("%store%", lojaPostgreSql.Id != Guid.Empty ? lojaPostgreSql.Apelido : lojaPostgreSql.Id.ToString());
            widgetDefault = widgetDefault.Replace("%partner-id%", parceiroId);
            // Both branches write the store Id as text, so %store-id% gets the Id whether it is
            // empty or not.
            widgetDefault = widgetDefault.Replace("%store-id%", lojaPostgreSql.Id == Guid.Empty ? lojaPostgreSql.Id.ToString() : lojaPostgreSql.Id.ToString());
            // This second %background% replacement finds no tokens left, because the earlier one
            // already replaced every occurrence.
            widgetDefault = widgetDefault.Replace("%background%", pluginCustomizar.Background);
            widgetDefault = widgetDefault.Replace("%color%", pluginCustomizar.Color);
            widgetDefault = widgetDefault.Replace("%banner%", pluginCustomizar.Banner);
            widgetDefault = widgetDefault.Replace("%banner-home%", pluginCustomizar.BannerHome);
            widgetDefault = widgetDefault.Replace("%position%", pluginCustomizar.Posicao);
            // Booleans are written as lower-case "true"/"false" so they read as JavaScript
            // literals inside the template.
            widgetDefault = widgetDefault.Replace("%isMoneyPoint%", Util.ToLowerCase(regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo.ToString()));
            // The number is converted to a dot-decimal literal by removing thousands dots and
            // turning the decimal comma into a dot. Example with a comma-decimal current culture:
            // 1234.5 prints as "1.234,5", then "1234,5", then "1234.5". %realPoint% on the next
            // line uses the same conversion.
            widgetDefault = widgetDefault.Replace("%realValue%", Util.ToLowerCase(regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString()).Replace(".", "").Replace(",", "."));
            widgetDefault = widgetDefault.Replace("%realPoint%", Util.ToLowerCase(regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto.ToString()).Replace(".", "").Replace(",", "."));
            widgetDefault = widgetDefault.Replace("%percentage%", regrasFidelidadePostgreSql.PorcentagemDeConversao.RemoveDecimal().ToString());
            widgetDefault = widgetDefault.Replace("%progranName%", customizacaoFidelidadePostgreSql.NomePrograma);
            widgetDefault = widgetDefault.Replace("%pointsName%", customizacaoFidelidadePostgreSql.NomePontos);
            widgetDefault = widgetDefault.Replace("%animated%", customizacaoFidelidadePostgreSql.ClassAnimado);
            widgetDefault = widgetDefault.Replace("%classanimatedtext%", customizacaoFidelidadePostgreSql.ClassTextoAnimado);
            widgetDefault = widgetDefault.Replace("%textmobilebutton%", customizacaoFidelidadePostgreSql.TextoBotaoMobile);
            // The hide flags become the CSS class "d-none" when set and an empty string when not.
            // Example: OcultarProduto true puts "d-none" in both %hideproduct% and
            // %product-visible%, so both hooks in the template are hidden.
            widgetDefault = widgetDefault.Replace("%hideproduct%", !customizacaoFidelidadePostgreSql.OcultarProduto ? "" : "d-none");
            widgetDefault = widgetDefault.Replace("%hidecoupon%", !customizacaoFidelidadePostgreSql.OcultarCupom ? "" : "d-none");
            widgetDefault = widgetDefault.Replace("%hidetext%", !customizacaoFidelidadePostgreSql.OcultarTexto ? "" : "d-none");
            widgetDefault = widgetDefault.Replace("%hideicon%", !customizacaoFidelidadePostgreSql.OcultarIcone ? "" : "d-none");
            // The desktop and mobile flags are written as lower-case boolean literals instead of
            // CSS classes, because the template uses them as values rather than as class names.
            widgetDefault = widgetDefault.Replace("%hideDesktop%", Util.ToLowerCase(customizacaoFidelidadePostgreSql.OcultarDesktop.ToString()));
            widgetDefault = widgetDefault.Replace("%hideMobile%", Util.ToLowerCase(customizacaoFidelidadePostgreSql.OcultarMobile.ToString()));
            widgetDefault = widgetDefault.Replace("%product-visible%", customizacaoFidelidadePostgreSql.OcultarProduto ? "d-none" : "");
            widgetDefault = widgetDefault.Replace("%coupon-visible%", customizacaoFidelidadePostgreSql.OcultarCupom ? "d-none" : "");
            // Both tokens take the same app-wide Ativo flag. Since CustomizarFidelidade stops on
            // an inactive app, both are "true" in every widget built here.
            widgetDefault = widgetDefault.Replace("%appActive%", Util.ToLowerCase(meusAplicativosPostgreSql.Ativo.ToString()));
            widgetDefault = widgetDefault.Replace("%appActiveMoreMoneyPoints%", Util.ToLowerCase(meusAplicativosPostgreSql.Ativo.ToString()));
            // The connection type comes from the "typeconnection" environment variable at build
            // time and is fixed into the published HTML.
            widgetDefault = widgetDefault.Replace("%typeConnection%", RManager.GetEnvironmentVariable("typeconnection"));
            widgetDefault = widgetDefault.Replace("%sualoja%", lojaPostgreSql.RazaoSocial);
            widgetDefault = widgetDefault.Replace("%nome-pontos%", customizacaoFidelidadePostgreSql.NomePontos);
            // The powered-by token is replaced only when RemoverMarca is set. Otherwise the
            // literal %display-powered-by% text stays in the output.
            widgetDefault = customizacaoFidelidadePostgreSql.RemoverMarca ?
                widgetDefault.Replace("%display-powered-by%", "d-none")
                : widgetDefault;
            // Display version of the spend-based earning rate. %total-pontos-por% uses the default
            // ToString, and %a-cada-real% uses two-decimal "N2" formatting in the inherited
            // _cultureInfo, which decides the separator, for example 10 becomes "10,00" under a
            // comma-decimal culture.
            widgetDefault = widgetDefault.Replace("%total-pontos-por%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto.ToString());
            widgetDefault = widgetDefault.Replace("%a-cada-real%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo));

            // When points are not earned purely on value, a sentence about the doubled rate is
            // generated. Example with a comma-decimal culture: threshold 100, 2 points, NomePontos
            // "pontos" and rate 1 gives "Em compras a partir de R$ 100,00, ganhe 2 pontos a cada
            // R$ 1,00."
            if (!regrasFidelidadePostgreSql.PontuarBaseadoEmValor)
            {
                var textoPontuarBaseadoEmValorComDobro = $"Em compras a partir de R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorReal.ToString("N2", _cultureInfo)}, ganhe {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorPonto} {customizacaoFidelidadePostgreSql.NomePontos} a cada R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo)}.";
                widgetDefault = widgetDefault.Replace("%texto-pontos-em-drobro%", textoPontuarBaseadoEmValorComDobro);
            }
            else
            {
                // When points are earned on value, the sentence token is emptied so no placeholder
                // text shows in the widget.
                widgetDefault = widgetDefault.Replace("%texto-pontos-em-drobro%", "");
            }

            widgetDefault = Util.ReplaceAlphabetsSpecial(widgetDefault);
            return widgetDefault;
        }

        /// <summary>
        /// Collects every word record of the store by paging through ILinguasService with a page
        /// size of 100. It stops only when a page comes back empty. Example: 230 records take four
        /// calls, returning 100, 100, 30 and 0 items. The caller receives all records in the order
        /// the service returned them.
        /// </summary>
        private IList<LinguasPostgreSql> ObterLinguas(Guid membroPaiId)
        {
            long offset = 0;
            var param = new LinguasViewModel
            {
                StoreId = membroPaiId,
                Offset = offset,
                Limit = 100
            };
            var strigs = new List<LinguasPostgreSql>(0);

            IEnumerable<LinguasPostgreSql> wordsPostgreality;

            // The loop stops on an empty page, not on a short one, so the last call always returns
            // nothing. A service that never returns an empty page would keep the loop running.
            do
            {
                wordsPostgreality = _linguasService.Listar(param);

                strigs.AddRange(wordsPostgreality);

                // The offset advances by the fixed page size of 100 and must keep matching Limit,
                // or records would be skipped or read twice.
                param.Offset += 100;

            } while (wordsPostgreality.Any());

            return strigs;
        }

        /// <summary>
        /// Builds the basic JavaScript loader for one partner as a single string. It first injects
        /// sdk-utils.js. It then adds stylesheets and noscript data elements to the page head, each
        /// only if no element with the same id exists, so running the loader twice adds nothing.
        /// When the app is active, the widget script and the optional pay-with-points and survey
        /// scripts are added from a 100 ms interval.
        /// </summary>
        private string ObterJsonSdkBasico(Guid membroPaiId, Guid parceiroId, string background, string color, string posicao)
        {
            // The script, stylesheet and font URLs all start from the "url_cdn" environment
            // variable plus a versioned folder taken from a further variable. Changing those
            // variables changes where every generated loader points, but only after the next
            // publish.
            var jsSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/js/{RManager.GetEnvironmentVariable("jssdkutils")}";
            var cssSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/css/{RManager.GetEnvironmentVariable("csssdkutils")}";
            var fontsSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/fonts/{RManager.GetEnvironmentVariable("fontsdkutils")}";

            var text = new StringBuilder(0);

            // A small self-invoking function creates a script element for sdk-utils.js, marks it
            // async, and inserts it before the first script already on the page.
            text.AppendLine("(function (w, d, s, u) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/sdk-utils.js')");
            text.Append(");");

            text.AppendLine(Environment.NewLine);

            // Everything that follows runs inside one strict-mode function that receives window
            // and document. The local variable id is reused for every element, and the interval
            // check at the end relies on its last value.
            text.AppendLine("(function (window, document) {");
            text.AppendLine("    'use strict';");
            text.AppendLine(Environment.NewLine);
            text.AppendLine(Environment.NewLine);

            // Client-side customization data, serialized as camelCase JSON into the
            // 'jsonfmaiscustomization' noscript element. VisivelNasPaginas swaps underscores for
            // commas, for example "home_cart" becomes "home,cart". The catalog fields use
            // null-conditional access, so missing catalog rules serialize as null instead of
            // throwing.
            dynamic dicCustomization = new
            {
                NomePontos = customizacaoFidelidadePostgreSql.NomePontos,
                VisivelNasPaginas = customizacaoFidelidadePostgreSql.VisivelNasPaginas?.Replace("_", ","),
                porcentagemConversao = regrasFidelidadePostgreSql.PorcentagemDeConversao,
                pontuarBaseadoEmValor = regrasFidelidadePostgreSql.PontuarBaseadoEmValor,
                pontosPorReal = regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal,
                realPontos = regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto,
                pontosReaisComDobro = regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorReal,
                pontosRealComDobro = regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorPonto,
                pontosMostrarNoProdutoCor = regrasPontosNoCatalogoFidelidadePostgreSql?.CorTexto,
                pontosMostrarNoProdutoInformartivo = regrasPontosNoCatalogoFidelidadePostgreSql?.Texto,
                pontosMostrarNoProdutoTextoUsa = regrasPontosNoCatalogoFidelidadePostgreSql?.TextoUsa
            };

            // Loads the icon font stylesheet under the fixed id 'fontsfmais'. The getElementById
            // check skips the append when another loader on the page has already added it.
            text.AppendLine("        var id = 'fontsfmais';");
            text.AppendLine("        var fileFonts = document.createElement('link');");
            text.AppendLine("        fileFonts.setAttribute('type', 'text/css');");
            text.AppendLine("        fileFonts.setAttribute('rel', 'stylesheet');");
            text.AppendLine("        fileFonts.setAttribute('href', '" + fontsSdk + "/icons.css');");
            text.AppendLine("        fileFonts.id = id;");
            text.AppendLine("        if (typeof fileFonts !== 'undefined' && document.getElementById(id) === null) {");
            text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileFonts);");
            text.AppendLine("        }");

            text.AppendLine(Environment.NewLine);

            // Records the build time, as Brasília ticks, in a noscript element, so the page shows
            // which publish of the loader is running.
            text.AppendLine("        var fileVersion = document.createElement('noscript');");
            text.AppendLine("        id = 'jsversionfmais';");
            text.AppendLine("        fileVersion.id = id;");
            text.AppendLine($"        fileVersion.innerHTML = '{Util.DataHoraBrasilia.Ticks}';");
            text.AppendLine("        if (typeof fileVersion !== 'undefined' && document.getElementById(id) === null) {");
            text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileVersion);");
            text.AppendLine("        }");

            text.AppendLine(Environment.NewLine);

            text.AppendLine("        id = 'cssfmais';");
            text.AppendLine("        var cssfmais = document.createElement('link');");
            text.AppendLine("        cssfmais.setAttribute('type', 'text/css');");
            text.AppendLine("        cssfmais.setAttribute('rel', 'stylesheet');");
            text.AppendLine("        cssfmais.setAttribute('href', '" + cssSdk + "/style.css');");
            text.AppendLine("        cssfmais.id = id;");
            text.AppendLine("        if (typeof cssfmais !== 'undefined' && document.getElementById(id) === null) {");
            text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(cssfmais);");
            text.AppendLine("        }");

            text.AppendLine(Environment.NewLine);

            text.AppendLine("        id = 'cssanimatefmais';");
            text.AppendLine("        var cssanimatefmais = document.createElement('link');");
            text.AppendLine("        cssanimatefmais.setAttribute('type', 'text/css');");
            text.AppendLine("        cssanimatefmais.setAttribute('rel', 'stylesheet');");
            text.AppendLine("        cssanimatefmais.setAttribute('href', '" + cssSdk + "/animate.min.css');");
            text.AppendLine("        cssanimatefmais.id = id;");
            text.AppendLine("        if (typeof cssanimatefmais !== 'undefined' && document.getElementById(id) === null) {");
            text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(cssanimatefmais);");
            text.AppendLine("        }");

            text.AppendLine(Environment.NewLine);

            // The indented JSON contains line breaks and may contain quotes. EscaparJs makes it
            // fit inside the single-quoted JavaScript string that sets innerHTML.
            text.AppendLine("        var fileNos = document.createElement('noscript');");
            text.AppendLine("        id = 'jsonfmaiscustomization';");
            text.AppendLine("        fileNos.id = id;");
            text.AppendLine($"        fileNos.innerHTML = '{EscaparJs(ObterConfiguracoes(dicCustomization))}';");
            text.AppendLine("        if (typeof fileNos !== 'undefined' && document.getElementById(id) === null) {");
            text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNos);");
            text.AppendLine("        }");

            text.AppendLine(Environment.NewLine);

            // For an inactive app only the styles and data elements are emitted, with no widget
            // scripts. CustomizarFidelidade already stops on an inactive app, so this branch is
            // taken whenever the method is reached from there.
            if (meusAplicativosPostgreSql.Ativo)
            {
                // The pay-with-points rules are published as JSON into their own noscript element,
                // for the pay script added further down, only when that feature is active.
                if (regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("        var fileNosPay = document.createElement('noscript');");
                    text.AppendLine("        id = 'jsonwidgettradepay';");
                    text.AppendLine("        fileNosPay.id = id;");
                    text.AppendLine("        fileNosPay.innerHTML = '" + ObterConfiguracoes(regrasPontosMaisDinheiroFidelidadePostgreSql) + "';");
                    text.AppendLine("        if (typeof fileNosPay !== 'undefined' && document.getElementById(id) === null) {");
                    text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNosPay);");
                    text.AppendLine("        }");
                }

                // The partner GroupId is Base64-encoded before it goes into the page, and the
                // store id in the element below gets the same treatment. The widget scripts
                // receive the same encoded values again as data-partner and data-token attributes.
                text.AppendLine("        var fileNosTk = document.createElement('noscript');");
                text.AppendLine("        id = 'tkwidgetloyaltytradepartnter';");
                text.AppendLine("        fileNosTk.id = id;");
                text.AppendLine("        fileNosTk.innerHTML = '" + Util.ToBase64(parceiroId.ToString()) + "';");
                text.AppendLine("        if (typeof fileNosTk !== 'undefined' && document.getElementById(id) === null) {");
                text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNosTk);");
                text.AppendLine("        }");

                // The widget host comes from the "widget_host" environment variable, and its id
                // here is 'hostwidgetloyaltytrade'. The full loader uses a different id for the
                // same value.
                text.AppendLine("        var fileNosHost = document.createElement('noscript');");
                text.AppendLine("        id = 'hostwidgetloyaltytrade';");
                text.AppendLine("        fileNosHost.id = id;");
                text.AppendLine("        fileNosHost.innerHTML = '" + RManager.GetEnvironmentVariable("widget_host") + "';");
                text.AppendLine("        if (typeof fileNosHost !== 'undefined' && document.getElementById(id) === null) {");
                text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNosHost);");
                text.AppendLine("        }");

                text.AppendLine("        var fileNosSt = document.createElement('noscript');");
                text.AppendLine("        id = 'tkwidgetloyaltytrade';");
                text.AppendLine("        fileNosSt.id = id;");
                text.AppendLine("        fileNosSt.innerHTML = '" + Util.ToBase64(membroPaiId.ToString()) + "';");
                text.AppendLine("        if (typeof fileNosSt !== 'undefined' && document.getElementById(id) === null) {");
                text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNosSt);");
                text.AppendLine("        }");

                // The widget script and the optional pay and survey scripts are appended inside a
                // 100 ms interval. The widget receives position, colours, Base64 partner and
                // token, and version 'v2' as data attributes read at load time.
                text.AppendLine("        var intervalId = setInterval(function () {");
                text.AppendLine("        id = 'jswidgettradeid';");
                text.AppendLine("        var file = document.createElement('script');");
                text.AppendLine("        file.setAttribute('type', 'text/javascript');");
                text.AppendLine("        file.setAttribute('charset', 'utf-8');");
                text.AppendLine("        file.setAttribute('async', '');");
                text.AppendLine("        file.setAttribute('defer', '');");
                text.AppendLine("        file.setAttribute('data-position', '" + posicao + "');");
                text.AppendLine("        file.setAttribute('data-background', '" + background + "');");
                text.AppendLine("        file.setAttribute('data-color', '" + color + "');");
                text.AppendLine("        file.setAttribute('data-partner', '" + Util.ToBase64(parceiroId.ToString()) + "');");
                text.AppendLine("        file.setAttribute('data-token', '" + Util.ToBase64(membroPaiId.ToString()) + "');");
                text.AppendLine("        file.setAttribute('data-version', 'v2');");
                text.AppendLine("        file.setAttribute('src', '" + jsSdk + "/widget-fidelidade-v2-basic.js');");
                text.AppendLine(Environment.NewLine);
                text.AppendLine("        file.id = id;");
                text.AppendLine("        if (typeof file !== 'undefined' && document.getElementById(id) === null) {");
                text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(file);");
                text.AppendLine("        }");

                text.AppendLine(Environment.NewLine);

                // This check repeats the null and Ativo test around the pay script tag. The id
                // variable now becomes 'jswidgettradepayid', which changes the element the
                // interval-clearing check looks up.
                if (regrasPontosMaisDinheiroFidelidadePostgreSql != null && regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("        id = 'jswidgettradepayid';");
                    text.AppendLine("        var filePay = document.createElement('script');");
                    text.AppendLine("        filePay.setAttribute('type', 'text/javascript');");
                    text.AppendLine("        filePay.setAttribute('charset', 'utf-8');");
                    text.AppendLine("        filePay.setAttribute('async', '');");
                    text.AppendLine("        filePay.setAttribute('defer', '');");
                    text.AppendLine("        filePay.setAttribute('data-partner', '" + Util.ToBase64(parceiroId.ToString()) + "');");
                    text.AppendLine("        filePay.setAttribute('data-token', '" + Util.ToBase64(membroPaiId.ToString()) + "');");
                    text.AppendLine("        filePay.setAttribute('data-version', 'v2');");
                    text.AppendLine("        filePay.setAttribute('src', '" + jsSdk + "/pay-with-points-v2-basic.js');");
                    text.AppendLine("        filePay.id = id;");
                    text.AppendLine(Environment.NewLine);
                    text.AppendLine("        if (typeof filePay !== 'undefined' && document.getElementById(id) === null) {");
                    text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(filePay);");
                    text.AppendLine("        }");

                    text.AppendLine(Environment.NewLine);
                }

                // The survey script is added only for an active quiz with at least one active
                // question marked for display on the site. Example: an active quiz whose only
                // question has MostrarNoSite false gets no survey script.
                if (lojaQuizPostgreSql != null && lojaQuizPostgreSql.Resultado != null && lojaQuizPostgreSql.Ativo)
                {
                    if (lojaQuizPostgreSql.Resultado.Any(x => x.Ativo && x.MostrarNoSite))
                    {
                        text.AppendLine("        id = 'jswidgettradenpsid';");
                        text.AppendLine("        var fileNps = document.createElement('script');");
                        text.AppendLine("        fileNps.setAttribute('type', 'text/javascript');");
                        text.AppendLine("        fileNps.setAttribute('charset', 'utf-8');");
                        text.AppendLine("        fileNps.setAttribute('async', '');");
                        text.AppendLine("        fileNps.setAttribute('defer', '');");
                        text.AppendLine("        fileNps.setAttribute('data-partner', '" + Util.ToBase64(parceiroId.ToString()) + "');");
                        text.AppendLine("        fileNps.setAttribute('data-token', '" + Util.ToBase64(membroPaiId.ToString()) + "');");
                        text.AppendLine("        fileNps.setAttribute('data-version', 'v2');");
                        text.AppendLine("        fileNps.setAttribute('src', '" + jsSdk + "/elrenix-external-nps-v2-basic.js');");
                        text.AppendLine("        fileNps.id = id;");
                        text.AppendLine(Environment.NewLine);
                        text.AppendLine("        if (typeof fileNps !== 'undefined' && document.getElementById(id) === null) {");
                        text.AppendLine("            document.getElementsByTagName('head')[0].appendChild(fileNps);");
                        text.AppendLine("        }");

                        text.AppendLine(Environment.NewLine);
                    }
                }

                // The interval ends once the element named by the last assigned id exists. That
                // element is appended earlier in the same tick, so the interval normally clears
                // after its first run.
                text.AppendLine("        if (document.getElementById(id) !== null) {");
                text.AppendLine("            clearInterval(intervalId);");
                text.AppendLine("        }");

                text.AppendLine(Environment.NewLine);

                text.AppendLine("    }, 100);");
            }

            text.AppendLine("})(window, document);");

            return text.ToString();
        }

        /// <summary>
        /// Builds the full JavaScript loader for one partner. Every element is added through the
        /// same self-invoking pattern, which creates an element of tag s with id i and inserts it
        /// before the first existing element of that tag. Unlike the basic loader, none of these
        /// insertions checks for an existing id. It loads style-v2.css, passes widget settings as
        /// script properties instead of data attributes, and can add catalog, authentication and
        /// extra-page scripts.
        /// </summary>
        private string ObterJsonSdk(Guid membroPaiId, Guid parceiroId, string background, string color, string posicao, bool autenticacaoUnica)
        {
            var jsSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/js/{RManager.GetEnvironmentVariable("jssdkutils")}";
            var cssSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/css/{RManager.GetEnvironmentVariable("csssdkutils")}";
            var fontsSdk = $"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/libs/sdk/fonts/{RManager.GetEnvironmentVariable("fontsdkutils")}";

            var text = new StringBuilder(0);

            // Injects sdk-utils.js in the same way as the basic loader, before the page's first
            // script element.
            text.AppendLine("(function (w, d, s, u) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/sdk-utils.js')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            // Stylesheet helper: the element is created as a link with id, href, rel and type set,
            // and inserted before the first existing link element on the page. The same block is
            // repeated for the fonts, style-v2.css and animate.min.css.
            text.AppendLine("(function (w, d, s, u, i) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.href = u; fs.rel = 'stylesheet'; fs.type = 'text/css';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append("(typeof window !== 'undefined' ? window : this), document, 'link', '" + fontsSdk + "/icons.css', 'fontsfmais')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            text.AppendLine("(function (w, d, s, u, i) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.href = u; fs.rel = 'stylesheet'; fs.type = 'text/css';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append("(typeof window !== 'undefined' ? window : this), document, 'link', '" + cssSdk + "/style-v2.css', 'cssfmais')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            text.AppendLine("(function (w, d, s, u, i) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.href = u; fs.rel = 'stylesheet'; fs.type = 'text/css';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append("(typeof window !== 'undefined' ? window : this), document, 'link', '" + cssSdk + "/animate.min.css', 'cssanimatefmais')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            text.AppendLine(Environment.NewLine);

            text.AppendLine(Environment.NewLine);

            // Same customization data as the basic loader plus the extra-page flags. With no
            // extra-page rules these two values serialize as null, and the client reads them from
            // 'jsonfmaiscustomization'.
            dynamic dicCustomization = new
            {
                NomePontos = customizacaoFidelidadePostgreSql.NomePontos,
                VisivelNasPaginas = customizacaoFidelidadePostgreSql.VisivelNasPaginas?.Replace("_", ","),
                porcentagemConversao = regrasFidelidadePostgreSql.PorcentagemDeConversao,
                pontuarBaseadoEmValor = regrasFidelidadePostgreSql.PontuarBaseadoEmValor,
                pontosPorReal = regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal,
                realPontos = regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto,
                pontosReaisComDobro = regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorReal,
                pontosRealComDobro = regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorPonto,
                pontosMostrarNoProdutoCor = regrasPontosNoCatalogoFidelidadePostgreSql?.CorTexto,
                pontosMostrarNoProdutoInformartivo = regrasPontosNoCatalogoFidelidadePostgreSql?.Texto,
                pontosMostrarNoProdutoTextoUsa = regrasPontosNoCatalogoFidelidadePostgreSql?.TextoUsa,
                paginaExtraFidelidade = regrasPaginaExtraFidelidadePostgreSql?.Ativo,
                paginaExtraFidelidadeExibir = regrasPaginaExtraFidelidadePostgreSql?.MostrarPagina
            };

            // Noscript helper: u becomes the innerHTML and i the id. Here it stores the build
            // ticks under 'jsversionfmais'. Later blocks reuse the pattern for the JSON data,
            // tokens and extra-page code.
            text.AppendLine("(function (w, d, s, u, i) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            text.Append($"(typeof window !== 'undefined' ? window : this), document, 'noscript', '{Util.DataHoraBrasilia.Ticks}', 'jsversionfmais')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            text.AppendLine("(function (w, d, s, u, i) {");
            text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
            text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
            text.Append("}(");
            // The customization JSON is escaped for the single-quoted JavaScript argument, as in
            // the basic loader, because the indented JSON contains line breaks.
            text.Append($"(typeof window !== 'undefined' ? window : this), document, 'noscript', '{EscaparJs(ObterConfiguracoes(dicCustomization))}', 'jsonfmaiscustomization')");
            text.Append(");");

            text.AppendLine(Environment.NewLine + Environment.NewLine);

            if (meusAplicativosPostgreSql.Ativo)
            {
                if (regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + ObterConfiguracoes(regrasPontosMaisDinheiroFidelidadePostgreSql) + "', 'jsonwidgettradepay')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // The store's extra-page script is stored as escaped text in a noscript element,
                // not run directly, when the extra page is active, visible and has non-blank
                // script. widget-pages.js is loaded under the same Ativo and MostrarPagina
                // conditions further down.
                if (regrasPaginaExtraFidelidadePostgreSql.Ativo && regrasPaginaExtraFidelidadePostgreSql.MostrarPagina && !string.IsNullOrWhiteSpace(regrasPaginaExtraFidelidadePostgreSql.Script))
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + EscaparJs(regrasPaginaExtraFidelidadePostgreSql.Script) + "', 'jswidgettradeextrapagescript')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // The extra-page style follows the same rule as the script above: both flags set
                // and non-blank content, or no element is emitted.
                if (regrasPaginaExtraFidelidadePostgreSql.Ativo && regrasPaginaExtraFidelidadePostgreSql.MostrarPagina && !string.IsNullOrWhiteSpace(regrasPaginaExtraFidelidadePostgreSql.Estilo))
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + EscaparJs(regrasPaginaExtraFidelidadePostgreSql.Estilo) + "', 'jswidgettradeextrapagestyle')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                text.AppendLine("(function (w, d, s, u, i) {");
                text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                text.Append("}(");
                text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + Util.ToBase64(parceiroId.ToString()) + "', 'tkwidgetloyaltytradepartnter')");
                text.Append(");");

                text.AppendLine(Environment.NewLine + Environment.NewLine);

                text.AppendLine("(function (w, d, s, u, i) {");
                text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                text.Append("}(");
                // The host element here uses the id 'tkwidgetloyaltytradehost', so the widget
                // script served with the full loader has to look up the host under that id.
                text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + RManager.GetEnvironmentVariable("widget_host") + "', 'tkwidgetloyaltytradehost')");
                text.Append(");");

                text.AppendLine(Environment.NewLine + Environment.NewLine);

                text.AppendLine("(function (w, d, s, u, i) {");
                text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.id = i; fs.innerHTML = u; fs.type = 'noscript';");
                text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                text.Append("}(");
                text.Append("(typeof window !== 'undefined' ? window : this), document, 'noscript', '" + Util.ToBase64(membroPaiId.ToString()) + "', 'tkwidgetloyaltytrade')");
                text.Append(");");

                text.AppendLine(Environment.NewLine + Environment.NewLine);

                // The main widget script receives position, colours and the Base64 partner and
                // store tokens as properties set directly on the script element before insertion,
                // for the widget to read from its own element.
                text.AppendLine("(function (w, d, s, u, i) {");
                text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                text.Append("fs.position = '" + posicao + "';");
                text.Append("fs.background = '" + background + "';");
                text.Append("fs.color = '" + color + "';");
                text.Append("fs.partner = '" + Util.ToBase64(parceiroId.ToString()) + "';");
                text.Append("fs.token = '" + Util.ToBase64(membroPaiId.ToString()) + "';");
                text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                text.Append("}(");
                text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/widget-fidelidade-v2.js', 'jswidgettradeid')");
                text.Append(");");

                text.AppendLine(Environment.NewLine + Environment.NewLine);

                if (regrasPontosMaisDinheiroFidelidadePostgreSql != null && regrasPontosMaisDinheiroFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/pay-with-points-v2.js', 'jswidgettradepayid')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // The points-in-catalog script loads only when catalog rules exist and both
                // MostrarNoCatalogo and Ativo are set. Rules that exist but are turned off add
                // nothing.
                if (regrasPontosNoCatalogoFidelidadePostgreSql != null && regrasPontosNoCatalogoFidelidadePostgreSql.MostrarNoCatalogo && regrasPontosNoCatalogoFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/points-in-the-catalog.js', 'jspointsinthecatalog')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // The authentication script depends on the integration's AutenticacaoUnica flag,
                // so two partners of the same store can get different loaders.
                if (autenticacaoUnica)
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/widget-auth-ent.js', 'jspointsauth')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // Loads the extra-page runtime that reads the noscript script and style elements
                // emitted above, under the same visibility conditions.
                if (regrasPaginaExtraFidelidadePostgreSql != null && regrasPaginaExtraFidelidadePostgreSql.MostrarPagina && regrasPaginaExtraFidelidadePostgreSql.Ativo)
                {
                    text.AppendLine("(function (w, d, s, u, i) {");
                    text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                    text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                    text.Append("}(");
                    text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/widget-pages.js', 'jsextrapage')");
                    text.Append(");");

                    text.AppendLine(Environment.NewLine + Environment.NewLine);
                }

                // Same survey condition as the basic loader: an active quiz with at least one
                // active question shown on the site.
                if (lojaQuizPostgreSql != null && lojaQuizPostgreSql.Resultado != null && lojaQuizPostgreSql.Ativo)
                {
                    if (lojaQuizPostgreSql.Resultado.Any(x => x.Ativo && x.MostrarNoSite))
                    {
                        text.AppendLine("(function (w, d, s, u, i) {");
                        text.AppendLine("var fs = d.createElement(s), fso = d.getElementsByTagName(s)[0]; fs.src = u; fs.async = true; fs.id = i; fs.charset = 'UTF-8'; fs.type = 'text/javascript';");
                        text.AppendLine("fso.parentNode.insertBefore(fs, fso);");
                        text.Append("}(");
                        text.Append("(typeof window !== 'undefined' ? window : this), document, 'script', '" + jsSdk + "/elrenix-external-nps-v2.js', 'jswidgettradenpsid')");
                        text.Append(");");

                        text.AppendLine(Environment.NewLine + Environment.NewLine);
                    }
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Downloads the fixed inactive-program HTML page from the plugin file location and returns
        /// its content as is.
        /// </summary>
        private string ObterHtmlInativo()
        {
            var baseUrl = Settings.File.CaminhoVirtualPluginFull("plugin/html/fidelidade-inativo.html");
            return Util.GetHtmlByUrl(baseUrl);
        }

        /// <summary>
        /// Serializes any object to indented JSON with camelCase property names. Example: an
        /// anonymous object's NomePontos becomes "nomePontos". With the default
        /// CamelCaseNamingStrategy, Newtonsoft leaves dictionary keys unchanged, so the keys built
        /// in CriarJsonConfig keep their exact spelling.
        /// </summary>
        private string ObterConfiguracoes(dynamic config)
        {
            return JsonConvert.SerializeObject(config, new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver
                {
                    NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy()
                },
                Formatting = Newtonsoft.Json.Formatting.Indented
            });
        }

        /// <summary>
        /// Escapes text for a single-quoted JavaScript string literal. Backslashes are doubled
        /// first, so the escapes added afterwards are not doubled again. Example: it's on two lines
        /// becomes it\'s with \n in place of the line break. The two Unicode line separators are
        /// escaped as well. A null input returns null.
        /// </summary>
        private static string EscaparJs(string valor)
        {
            return valor?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
        }

        /// <summary>
        /// Fetches the widget template with the current ticks as a query value, so a cached copy is
        /// not reused. The menu and the extra-points sections are filled before CriarWidgetDefault
        /// replaces the remaining tokens.
        /// </summary>
        private string ObterHtmlTemplate(string background)
        {
            var baseUrl = Settings.File.CaminhoVirtualPluginFull($"plugin/html/app-fidelidade-v4-html-partner.html?ver={DateTime.Now.Ticks}");
            var html = Util.GetHtmlByUrl(baseUrl);
            html = ObterMenu(html, background);
            html = ObterPontosExtras(html);
            return html;
        }

        /// <summary>
        /// Reads the shared LGPD policy from the general configuration key
        /// "politica-de-privacidade-lgpd" and returns its Valor. A missing entry throws when Valor
        /// is read.
        /// </summary>
        private string ObterHtmlLgpd()
        {
            var lgpd = _configuracaoGeralService.Obter("politica-de-privacidade-lgpd");
            return lgpd.Valor;
        }

        /// <summary>
        /// Returns the store's English GDPR text, or "Coming soon..." when it is null or blank.
        /// </summary>
        private string ObterHtmlGdpr()
        {
            var html = lojaDetalhePostgreSql.GdprUsa;

            html = string.IsNullOrWhiteSpace(html) ? "Coming soon..." : html;

            return html;
        }

        /// <summary>
        /// Fetches the default custom stylesheet, with ticks added to avoid a cached copy, and
        /// swaps in the two colours. Example: background "#e53439" replaces every %background%
        /// token in the CSS.
        /// </summary>
        private string ObterCss(string background, string color)
        {
            var baseUrl = Settings.File.CaminhoVirtualPluginFull($"files/production/full/fidelidade/css/default-custom.css?ver={DateTime.Now.Ticks}");

            return Util
                .GetHtmlByUrl(baseUrl)
                .Replace("%background%", background)
                .Replace("%color%", color);
        }

        /// <summary>
        /// Fills the extra-points section of the widget template: survey, coupon, photo and
        /// testimonial cards. Each card's points and texts come from the quiz or from the first
        /// active gamification rule of that type. The card's %d-...% token becomes "d-none" when
        /// nothing qualifies, so the template hides it.
        /// </summary>
        private string ObterPontosExtras(string html)
        {
            // The referral card is hidden in every widget, whatever the referral settings are.
            html = html.Replace("%d-indicate%", $"d-none");

            // The survey card needs an active quiz with at least one result. Its question and
            // points come from the first active result with Ordem 1. Without such a result the
            // question is null and the points fall back to 0, giving the text "Responda e ganhe 0
            // ...".
            if (lojaQuizPostgreSql != null && lojaQuizPostgreSql.Resultado != null && lojaQuizPostgreSql.Resultado.Any() && lojaQuizPostgreSql.Ativo)
            {
                var question = lojaQuizPostgreSql.Resultado.FirstOrDefault(x => x.Ativo && x.Ordem == 1)?.Questao;
                var pontuacao = lojaQuizPostgreSql.Resultado.FirstOrDefault(x => x.Ativo && x.Ordem == 1)?.Pontos ?? default;
                // Inside this branch Ativo is already true, so hiddenQuiz is always empty and the
                // card is shown.
                var hiddenQuiz = lojaQuizPostgreSql.Ativo ? "" : "d-none";

                html = html.Replace("%question%", question);
                html = html.Replace("%title-answer%", $"Responda e ganhe");
                html = html.Replace("%text-answer%", $"Responda e ganhe {pontuacao.RemoveDecimal()} {regrasFidelidadePostgreSql.Customizacao.NomePontos}!");
                html = html.Replace("%d-answer%", hiddenQuiz);

                html = html.Replace("%total-pontos-pesquisa%", pontuacao.RemoveDecimal().ToString());
            }
            else
            {
                html = html.Replace("%d-answer%", $"d-none");
            }

            // Only active coupon rules are considered, so hidden is always empty here. The rule's
            // Nome, Descricao and Pontos fill the coupon tokens. The photo and testimonial cards
            // below follow the same pattern with their own types.
            var cupon = regrasGamificacaoFidelidadePostgreSql.FirstOrDefault(x => x.Ativo && x.Tipo == SettingsEnum.TipoPontucacao.Cupom);

            if (cupon != null)
            {
                var text = cupon?.Descricao;
                var hidden = cupon.Ativo ? "" : "d-none";

                html = html.Replace("%title-coupon%", cupon.Nome);
                html = html.Replace("%text-coupon%", text);
                html = html.Replace("%d-coupon%", hidden);

                html = html.Replace("%total-pontos-cupom%", cupon.Pontos.RemoveDecimal().ToString());
            }
            else
            {
                html = html.Replace("%d-coupon%", $"d-none");
            }

            var image = regrasGamificacaoFidelidadePostgreSql.FirstOrDefault(x => x.Ativo && x.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto);

            if (image != null)
            {
                var text = image?.Descricao;
                var hidden = image.Ativo ? "" : "d-none";

                html = html.Replace("%title-image%", image.Nome);
                html = html.Replace("%text-image%", text);
                html = html.Replace("%d-image%", hidden);

                html = html.Replace("%total-pontos-foto%", image.Pontos.RemoveDecimal().ToString());
            }
            else
            {
                html = html.Replace("%d-image%", $"d-none");
            }

            var testimonial = regrasGamificacaoFidelidadePostgreSql.FirstOrDefault(x => x.Ativo && x.Tipo == SettingsEnum.TipoPontucacao.Depoimento);

            if (testimonial != null)
            {
                var text = testimonial?.Descricao;
                var hidden = testimonial.Ativo ? "" : "d-none";

                html = html.Replace("%title-testimonial%", testimonial.Nome);
                html = html.Replace("%text-testimonial%", text);
                html = html.Replace("%d-testimonial%", hidden);

                html = html.Replace("%total-pontos-depoimento%", testimonial.Pontos.RemoveDecimal().ToString());
            }
            else
            {
                html = html.Replace("%d-testimonial%", $"d-none");
            }

            return html;
        }

        /// <summary>
        /// Uses the store's own help text when present. Otherwise the shared FAQ HTML is downloaded
        /// from Settings.FaqFidelidade each time the page is built.
        /// </summary>
        private string ObterAjuda()
        {
            var html = lojaDetalhePostgreSql.Ajuda;

            html = string.IsNullOrWhiteSpace(html) ? Util.GetHtmlByUrl(Settings.FaqFidelidade) : html;

            return html;
        }

        /// <summary>
        /// Returns the store's English help text, or "Coming soon..." when none is set.
        /// </summary>
        private string ObterAjudaUsa()
        {
            var html = lojaDetalhePostgreSql.AjudaUsa;
            html = string.IsNullOrWhiteSpace(html) ? "Coming soon..." : html;
            return html;
        }

        /// <summary>
        /// English counterpart of ObterRegulamento. It starts from RegulamentoUsa and falls back to
        /// the Brazilian Ajuda text and then to an empty string. After that it fills the same
        /// store, program, site, earning-rate and per-type points tokens in the same order.
        /// </summary>
        private string ObterRegulamentoUsa()
        {
            // The site address is the Dominio of the first active integration that has one.
            // Failing that, it is the SubdominioParceiro of the first active integration that has
            // one, and otherwise null. A null address replaces %seusite% with nothing.
            var urlSite = integracaoPostgreSqls?.ToList().FirstOrDefault(x => x.Ativo && !string.IsNullOrWhiteSpace(x.Dominio))?.Dominio ?? integracaoPostgreSqls?.ToList().FirstOrDefault(x => x.Ativo && !string.IsNullOrWhiteSpace(x.SubdominioParceiro))?.SubdominioParceiro;
            var html = lojaDetalhePostgreSql?.RegulamentoUsa;
            // The tokens below are replaced only when the text is non-blank, so an empty
            // regulation stays empty instead of throwing on Replace.
            html = !string.IsNullOrWhiteSpace(html) ? html : lojaDetalhePostgreSql.Ajuda ?? string.Empty;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%nome-pontos%", customizacaoFidelidadePostgreSql.NomePontos) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%sualoja%", lojaPostgreSql.RazaoSocial) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%nome-programa%", customizacaoFidelidadePostgreSql.NomePrograma) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%seusite%", urlSite) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%urlseusite%", $"{urlSite}?utm_campaign=lordavio&utm_source=lordavio&utm_medium=lordavio&from=lordavio&ref=lordavio") : html;

            // The earning-rate tokens are replaced without the blank guard. The text is never null
            // at this point, because the fallback above ends at string.Empty.
            html = html.Replace("%total-pontos-por%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto.ToString());
            html = html.Replace("%a-cada-real%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo));

            // The doubled-points sentence replaces its token only when earning is not purely
            // value-based. In the other case the %texto-pontos-em-drobro% token is left in the
            // text.
            if (!regrasFidelidadePostgreSql.PontuarBaseadoEmValor)
            {
                var textoPontuarBaseadoEmValorComDobro = $"Em compras a partir de R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorReal.ToString("N2", _cultureInfo)}, ganhe {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorPonto} {customizacaoFidelidadePostgreSql.NomePontos} a cada R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo)}.";
                html = html.Replace("%texto-pontos-em-drobro%", textoPontuarBaseadoEmValorComDobro);
            }

            // Each gamification rule fills the token for its own type. Replace changes all
            // occurrences at once, so the first rule of a type wins and later rules of that type,
            // here or in the extra-points loop below, find no token left. Gamification values
            // therefore take precedence over extra points.
            foreach (var pontuacao in regrasGamificacaoFidelidadePostgreSql)
            {
                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.CadastrarNoClube)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cadastro%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.AniversarioAnual)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario-anual%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.DiaDoConsumidor)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-consumidor%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.DiaDoCliente)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-cliente%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Aniversario)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-foto%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Depoimento)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-depoimento%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Cupom)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cupom%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }
            }

            // Extra-points rules fill only the tokens that no gamification rule of the same type
            // has already replaced.
            foreach (var pontosExtra in regrasPontosExtraFidelidadePostgreSqls)
            {
                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.CadastrarNoClube)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cadastro%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.AniversarioAnual)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario-anual%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.DiaDoConsumidor)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-consumidor%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.DiaDoCliente)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-cliente%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Aniversario)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-foto%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Depoimento)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-depoimento%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Cupom)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cupom%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }
            }

            // The referral points come from the active range entry with the highest Ordem.
            // Example: ranges Ordem 1 active 10, Ordem 2 active 20 and Ordem 3 inactive 30 give
            // 20. Missing or all-inactive ranges blank the token.
            if (lojaIndicacaoPostgreSql != null && lojaIndicacaoPostgreSql.Resultado != null && lojaIndicacaoPostgreSql.Resultado.Range != null)
            {
                if (lojaIndicacaoPostgreSql.Resultado.Range.Any(x => x.Ativo))
                {
                    var pontosPorIndicacao = lojaIndicacaoPostgreSql.Resultado.Range.OrderBy(x => x.Ordem).LastOrDefault(x => x.Ativo).Pontos;

                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", pontosPorIndicacao.RemoveDecimal().ToString()) : html;
                }
                else
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", "") : html;
                }
            }
            else
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", "") : html;
            }

            // The survey points come from the first quiz result with Ordem 1, whether or not that
            // result is active. The quiz itself must be active and have results, or the token is
            // blanked.
            var pontosPesquisa = lojaQuizPostgreSql?.Resultado?.FirstOrDefault(x => x.Ordem == 1);

            if (lojaQuizPostgreSql != null && lojaQuizPostgreSql.Resultado != null && lojaQuizPostgreSql.Resultado.Any() && lojaQuizPostgreSql.Ativo && pontosPesquisa != null)
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-pesquisa%", pontosPesquisa.Pontos.RemoveDecimal().ToString()) : html;
            }
            else
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-pesquisa%", "") : html;
            }

            return html;
        }

        /// <summary>
        /// Builds the Brazilian regulation HTML from the store's Regulamento, falling back to its
        /// Ajuda text and then to an empty string. It replaces store, program and site tokens, the
        /// fixed UTM-tagged site link, the earning-rate text and the per-type points tokens, with
        /// the same precedence and fallbacks as ObterRegulamentoUsa.
        /// </summary>
        private string ObterRegulamento()
        {
            // Active integrations with a Dominio win over those with only a SubdominioParceiro.
            // With no active integrations both site tokens are filled with empty or query-only
            // text.
            var urlSite = integracaoPostgreSqls?.ToList().FirstOrDefault(x => x.Ativo && !string.IsNullOrWhiteSpace(x.Dominio))?.Dominio ?? integracaoPostgreSqls?.ToList().FirstOrDefault(x => x.Ativo && !string.IsNullOrWhiteSpace(x.SubdominioParceiro))?.SubdominioParceiro;

            var html = lojaDetalhePostgreSql?.Regulamento;

            html = !string.IsNullOrWhiteSpace(html) ? html : lojaDetalhePostgreSql.Ajuda ?? string.Empty;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%nome-pontos%", customizacaoFidelidadePostgreSql.NomePontos) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%sualoja%", lojaPostgreSql.RazaoSocial) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%nome-programa%", customizacaoFidelidadePostgreSql.NomePrograma) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%seusite%", urlSite) : html;
            html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%urlseusite%", $"{urlSite}?utm_campaign=lordavio&utm_source=lordavio&utm_medium=lordavio&from=lordavio&ref=lordavio") : html;

            html = html.Replace("%total-pontos-por%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorPonto.ToString());
            html = html.Replace("%a-cada-real%", regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo));

            if (!regrasFidelidadePostgreSql.PontuarBaseadoEmValor)
            {
                var textoPontuarBaseadoEmValorComDobro = $"Em compras a partir de R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorReal.ToString("N2", _cultureInfo)}, ganhe {regrasFidelidadePostgreSql.PontuarBaseadoEmValorComDobroValorPonto} {customizacaoFidelidadePostgreSql.NomePontos} a cada R$ {regrasFidelidadePostgreSql.PontuarBaseadoEmValorValorReal.ToString("N2", _cultureInfo)}.";
                html = html.Replace("%texto-pontos-em-drobro%", textoPontuarBaseadoEmValorComDobro);
            }

            foreach (var pontuacao in regrasGamificacaoFidelidadePostgreSql)
            {
                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.CadastrarNoClube)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cadastro%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.AniversarioAnual)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario-anual%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.DiaDoConsumidor)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-consumidor%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.DiaDoCliente)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-cliente%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Aniversario)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-foto%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Depoimento)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-depoimento%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontuacao.Tipo == SettingsEnum.TipoPontucacao.Cupom)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cupom%", pontuacao.Pontos.RemoveDecimal().ToString()) : html;
                }
            }

            // Runs after the gamification loop, so an extra-points rule fills a token only when no
            // gamification rule of that type appeared first.
            foreach (var pontosExtra in regrasPontosExtraFidelidadePostgreSqls)
            {
                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.CadastrarNoClube)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cadastro%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.AniversarioAnual)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario-anual%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.DiaDoConsumidor)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-consumidor%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.DiaDoCliente)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-dia-cliente%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Aniversario)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-aniversario%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-foto%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Depoimento)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-depoimento%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }

                if (pontosExtra.Tipo == SettingsEnum.TipoPontucacao.Cupom)
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-cupom%", pontosExtra.Pontos.RemoveDecimal().ToString()) : html;
                }
            }

            if (lojaIndicacaoPostgreSql != null && lojaIndicacaoPostgreSql.Resultado != null && lojaIndicacaoPostgreSql.Resultado.Range != null)
            {
                if (lojaIndicacaoPostgreSql.Resultado.Range.Any(x => x.Ativo))
                {
                    var pontosPorIndicacao = lojaIndicacaoPostgreSql.Resultado.Range.OrderBy(x => x.Ordem).LastOrDefault(x => x.Ativo).Pontos;

                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", pontosPorIndicacao.RemoveDecimal().ToString()) : html;
                }
                else
                {
                    html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", "") : html;
                }
            }
            else
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-indicacao%", "") : html;
            }

            var pontosPesquisa = lojaQuizPostgreSql?.Resultado?.FirstOrDefault(x => x.Ordem == 1);

            if (lojaQuizPostgreSql != null && lojaQuizPostgreSql.Resultado != null && lojaQuizPostgreSql.Resultado.Any() && lojaQuizPostgreSql.Ativo && pontosPesquisa != null)
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-pesquisa%", pontosPesquisa.Pontos.RemoveDecimal().ToString()) : html;
            }

            else
            {
                html = !string.IsNullOrWhiteSpace(html) ? html.Replace("%pontos-pesquisa%", "") : html;
            }

            return html;
        }

        /// <summary>
        /// Handles the fixed menu slots by Ordem, 0 to 16 and 99. For each slot the menu entry's
        /// icon is fetched through ObterIcone, and when an icon is returned the slot's icon, name,
        /// title and visibility tokens are filled. The coloured SVG is also stored in the entry's
        /// Svg property. That side effect is why CustomizarFidelidade calls this method with an
        /// empty template before serializing the menu. A slot whose icon comes back null or blank
        /// is left untouched.
        /// </summary>
        private string ObterMenu(string html, string background)
        {
            // menu holds the Ordem of the slot being processed and is reassigned before each
            // block, and the lookups match entries by that value.
            var menu = 0;

            var infoMenuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            // A missing slot entry is replaced by a blank instance, so ObterIcone and the token
            // replacements can still read its properties.
            infoMenuDefault = infoMenuDefault ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconMenuDefault = ObterIcone(infoMenuDefault);

            if (!string.IsNullOrWhiteSpace(iconMenuDefault))
            {
                html = html.Replace("%award-menu-icon%", iconMenuDefault);
                html = html.Replace("%award-menu-name%", infoMenuDefault.Nome);
                html = html.Replace("%page-title-award%", infoMenuDefault.Titulo);
                // An inactive entry keeps its tokens filled but gets the "d-none" class, so the
                // menu item is hidden rather than removed from the HTML.
                html = html.Replace("%display-menu-award%", infoMenuDefault.Ativo ? "" : "d-none");

                // The entry is looked up again so the Svg is written onto the list item that gets
                // serialized. The blank fallback instance created above is not part of the list.
                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                // The SVG already carries %color% fill attributes from ObterIcone. Here they
                // become the button background colour, for example fill='#e53439'.
                menuDefault.Svg = iconMenuDefault.Replace("%color%", background);
            }

            menu = 1;
            var infoStatement = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoStatement = infoStatement ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconStatemend = ObterIcone(infoStatement);

            if (!string.IsNullOrWhiteSpace(iconStatemend))
            {
                html = html.Replace("%extract-menu-icon%", iconStatemend);
                html = html.Replace("%extract-menu-name%", infoStatement.Nome);
                html = html.Replace("%page-title-extract%", infoStatement.Titulo);
                html = html.Replace("%display-menu-extract%", infoStatement.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconStatemend.Replace("%color%", background);
            }

            menu = 2;
            var infoMenuCoupon = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoMenuCoupon = infoMenuCoupon ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconMenuCoupon = ObterIcone(infoMenuCoupon);

            if (!string.IsNullOrWhiteSpace(iconMenuCoupon))
            {
                html = html.Replace("%coupon-menu-icon%", iconMenuCoupon);
                html = html.Replace("%coupon-menu-name%", infoMenuCoupon.Nome);
                html = html.Replace("%page-title-coupon%", infoMenuCoupon.Titulo);
                html = html.Replace("%display-menu-coupon%", infoMenuCoupon.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconMenuCoupon.Replace("%color%", background);
            }

            menu = 3;
            var infoMenuGame = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoMenuGame = infoMenuGame ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconMenuGame = ObterIcone(infoMenuGame);

            if (!string.IsNullOrWhiteSpace(iconMenuGame))
            {
                html = html.Replace("%challenges-menu-icon%", iconMenuGame);
                html = html.Replace("%challenges-menu-name%", infoMenuGame.Nome);
                html = html.Replace("%page-title-challenges%", infoMenuGame.Titulo);
                html = html.Replace("%display-menu-challenges%", infoMenuGame.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconMenuGame.Replace("%color%", background);
            }

            menu = 4;
            var infoTerms = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoTerms = infoTerms ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconTerms = ObterIcone(infoTerms);

            if (!string.IsNullOrWhiteSpace(iconTerms))
            {
                html = html.Replace("%regulation-menu-icon%", iconTerms);
                html = html.Replace("%regulation-menu-name%", infoTerms.Nome);
                html = html.Replace("%page-title-regulation%", infoTerms.Titulo);
                html = html.Replace("%display-menu-regulation%", infoTerms.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconTerms.Replace("%color%", background);
            }

            menu = 5;
            var InfoHelp = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            InfoHelp = InfoHelp ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconHelp = ObterIcone(InfoHelp);

            if (!string.IsNullOrWhiteSpace(iconHelp))
            {
                html = html.Replace("%help-menu-icon%", iconHelp);
                html = html.Replace("%help-menu-name%", InfoHelp.Nome);
                html = html.Replace("%page-title-help%", InfoHelp.Titulo);
                html = html.Replace("%display-menu-help%", InfoHelp.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconHelp.Replace("%color%", background);
            }

            menu = 6;
            var infoProfile = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoProfile = infoProfile ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconProfile = ObterIcone(infoProfile);

            if (!string.IsNullOrWhiteSpace(iconProfile))
            {
                html = html.Replace("%profile-menu-icon%", iconProfile);
                html = html.Replace("%profile-menu-name%", infoProfile.Nome);
                html = html.Replace("%page-title-profile%", infoProfile.Titulo);
                html = html.Replace("%display-menu-profile%", infoProfile.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconProfile.Replace("%color%", background);
            }

            menu = 7;
            var infoSearch = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoSearch = infoSearch ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconSearch = ObterIcone(infoSearch);

            if (!string.IsNullOrWhiteSpace(iconSearch))
            {
                html = html.Replace("%search-menu-icon%", iconSearch);
                html = html.Replace("%search-menu-name%", infoSearch.Nome);
                html = html.Replace("%page-title-search%", infoSearch.Titulo);
                html = html.Replace("%display-menu-search%", infoSearch.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconSearch.Replace("%color%", background);
            }

            menu = 8;
            var infoIndicate = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoIndicate = infoIndicate ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconIndicate = ObterIcone(infoIndicate);

            if (!string.IsNullOrWhiteSpace(iconIndicate))
            {
                html = html.Replace("%indication-menu-icon%", iconIndicate);
                html = html.Replace("%indication-menu-name%", infoIndicate.Nome);
                html = html.Replace("%page-title-indication%", infoIndicate.Titulo);
                html = html.Replace("%display-menu-indication%", infoIndicate.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconIndicate.Replace("%color%", background);
            }

            menu = 9;
            var infoTestimony = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoTestimony = infoTestimony ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconTestimony = ObterIcone(infoTestimony);

            if (!string.IsNullOrWhiteSpace(iconTestimony))
            {
                html = html.Replace("%testimony-menu-icon%", iconTestimony);
                html = html.Replace("%testimony-menu-name%", infoTestimony.Nome);
                html = html.Replace("%page-title-testimony%", infoTestimony.Titulo);
                html = html.Replace("%display-menu-testimony%", infoTestimony.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconTestimony.Replace("%color%", background);
            }

            menu = 10;
            var infoImage = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoImage = infoImage ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconImage = ObterIcone(infoImage);

            if (!string.IsNullOrWhiteSpace(iconImage))
            {
                html = html.Replace("%photo-menu-icon%", iconImage);
                html = html.Replace("%photo-menu-name%", infoImage.Nome);
                html = html.Replace("%page-title-photo%", infoImage.Titulo);
                html = html.Replace("%display-menu-photo%", infoImage.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconImage.Replace("%color%", background);
            }

            menu = 11;
            var infoGameCoupon = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoGameCoupon = infoGameCoupon ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconGameCoupon = ObterIcone(infoGameCoupon);

            if (!string.IsNullOrWhiteSpace(iconGameCoupon))
            {
                html = html.Replace("%game-coupon-menu-icon%", iconGameCoupon);
                html = html.Replace("%game-coupon-menu-name%", infoGameCoupon.Nome);
                html = html.Replace("%page-title-game-coupon%", infoGameCoupon.Titulo);
                html = html.Replace("%display-menu-game-coupon%", infoGameCoupon.Ativo ? "" : "d-none");

                // Looks up the slot with the literal 11, which equals menu at this point.
                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == 11);

                menuDefault.Svg = iconGameCoupon.Replace("%color%", background);
            }

            menu = 12;
            // This slot has no blank fallback. A missing Ordem 12 entry reaches ObterIcone as
            // null, which still builds a URL from an empty folder and icon.
            var infoGameCard = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            var iconGameCard = ObterIcone(infoGameCard);

            if (!string.IsNullOrWhiteSpace(iconGameCard))
            {
                html = html.Replace("%game-card-menu-icon%", iconGameCard);
                html = html.Replace("%game-card-menu-name%", infoGameCard.Nome);
                html = html.Replace("%page-title-game-card%", infoGameCard.Titulo);
                html = html.Replace("%display-menu-game-card%", infoGameCard.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconGameCard.Replace("%color%", background);
            }
            menu = 13;
            var infoGameSMS = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoGameSMS = infoGameSMS ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconGameSMS = ObterIcone(infoGameSMS);

            if (!string.IsNullOrWhiteSpace(iconGameSMS))
            {
                html = html.Replace("%game-sms-menu-icon%", iconGameSMS);
                html = html.Replace("%game-sms-menu-name%", infoGameSMS.Nome);
                html = html.Replace("%page-title-game-sms%", infoGameSMS.Titulo);
                html = html.Replace("%display-menu-game-sms%", infoGameSMS.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconGameSMS.Replace("%color%", background);
            }

            menu = 14;
            var infoGameMidiaWhats = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoGameMidiaWhats = infoGameMidiaWhats ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconGameMidiaWhats = ObterIcone(infoGameMidiaWhats);

            if (!string.IsNullOrWhiteSpace(iconGameMidiaWhats))
            {
                html = html.Replace("%game-midia-whats-menu-icon%", iconGameMidiaWhats);
                html = html.Replace("%game-midia-whats-menu-name%", infoGameMidiaWhats.Nome);
                html = html.Replace("%page-title-game-midia-whats%", infoGameMidiaWhats.Titulo);
                html = html.Replace("%display-menu-game-midia-whats%", infoGameMidiaWhats.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconGameMidiaWhats.Replace("%color%", background);
            }
            menu = 15;
            var infoGameMidiaFacebook = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoGameMidiaFacebook = infoGameMidiaFacebook ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconGameMidiaFacebook = ObterIcone(infoGameMidiaFacebook);

            if (!string.IsNullOrWhiteSpace(iconGameMidiaFacebook))
            {
                html = html.Replace("%game-midia-facebook-menu-icon%", iconGameMidiaFacebook);
                html = html.Replace("%game-midia-facebook-menu-name%", infoGameMidiaFacebook.Nome);
                html = html.Replace("%page-title-game-midia-facebook%", infoGameMidiaFacebook.Titulo);
                html = html.Replace("%display-menu-game-midia-facebook%", infoGameMidiaFacebook.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconGameMidiaFacebook.Replace("%color%", background);
            }
            menu = 16;
            var infoGameMidiaEmail = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoGameMidiaEmail = infoGameMidiaEmail ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconGameMidiaEmail = ObterIcone(infoGameMidiaEmail);

            if (!string.IsNullOrWhiteSpace(iconGameMidiaEmail))
            {
                html = html.Replace("%game-midia-email-menu-icon%", iconGameMidiaEmail);
                html = html.Replace("%game-midia-email-menu-name%", infoGameMidiaEmail.Nome);
                html = html.Replace("%page-title-game-midia-email%", infoGameMidiaEmail.Titulo);
                html = html.Replace("%display-menu-game-midia-email%", infoGameMidiaEmail.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconGameMidiaEmail.Replace("%color%", background);
            }

            // The LGPD entry uses the fixed Ordem 99, apart from the numbered sequence above.
            menu = 99;
            var infoMenuLgpd = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

            infoMenuLgpd = infoMenuLgpd ?? new RegrasCustomizacaoMenuFidelidadePostgreSql();

            var iconMenuLgpd = ObterIcone(infoMenuLgpd);

            if (!string.IsNullOrWhiteSpace(iconMenuLgpd))
            {
                html = html.Replace("%lgpd-menu-icon%", iconMenuLgpd);
                html = html.Replace("%lgpd-menu-name%", infoMenuLgpd.Nome);
                html = html.Replace("%page-title-lgpd%", infoMenuLgpd.Titulo);
                html = html.Replace("%display-menu-lgpd%", infoMenuLgpd.Ativo ? "" : "d-none");

                var menuDefault = regrasCustomizacaoMenuFidelidadePostgreSqls.FirstOrDefault(x => x.Ordem == menu);

                menuDefault.Svg = iconMenuLgpd.Replace("%color%", background);
            }

            return html;
        }

        /// <summary>
        /// Downloads one menu icon SVG and prepares it for inline use. The entry's Ordem picks the
        /// asset folder and Icone is the file name. The SVG is resized to 35pt and its path, group
        /// and circle elements get fill='%color%' for ObterMenu to colour. It returns null when the
        /// download returns null, and a null menu leaves both folder and file name empty.
        /// </summary>
        private string ObterIcone(RegrasCustomizacaoMenuFidelidadePostgreSql menu)
        {
            // Ordem values without a mapping, including the blank fallback entries, keep an empty
            // folder name, so the URL points straight at the svg folder under assets.
            var pathPublish = "";

            if (menu?.Ordem == 0) pathPublish = "awards";//premios
            if (menu?.Ordem == 1) pathPublish = "bank";//extrato
            if (menu?.Ordem == 2) pathPublish = "discount";//cupon
            if (menu?.Ordem == 3) pathPublish = "game";//game
            if (menu?.Ordem == 4) pathPublish = "policy";//termos
            if (menu?.Ordem == 5) pathPublish = "help";//ajuda
            if (menu?.Ordem == 6) pathPublish = "profile";//perfil
            if (menu?.Ordem == 7) pathPublish = "search";//pesquisa
            if (menu?.Ordem == 8) pathPublish = "indication";//indicacao
            if (menu?.Ordem == 9) pathPublish = "testimony";//depoimento
            if (menu?.Ordem == 10) pathPublish = "photo";//foto
            if (menu?.Ordem == 11) pathPublish = "coupon";//cupom do cupom
            if (menu?.Ordem == 12) pathPublish = "card";
            if (menu?.Ordem == 13) pathPublish = "indication-sms";//indicacao-sms
            if (menu?.Ordem == 14) pathPublish = "indication-midia";//indicacao-midias-sociais-whatsapp
            if (menu?.Ordem == 15) pathPublish = "indication-midia";//indicacao-midias-sociais-facebook
            if (menu?.Ordem == 16) pathPublish = "indication-email";//indicacao-email
            if (menu?.Ordem == 99) pathPublish = "lgpd";//lgpd

            // The icon is fetched from the "url_cdn" location each time, once per slot per
            // ObterMenu call. A single publish downloads every icon again for each active
            // integration.
            var result = Util.GetHtmlByUrl($"{RManager.GetEnvironmentVariable("url_cdn")}files/production/full/fidelidade/assets/{pathPublish}/svg/{menu?.Icone}");

            // Double quotes become single quotes before any other step. The size checks and
            // replacements below look only for single-quoted attributes, so this step must stay
            // first.
            result = result?.Replace("\"", "'");

            // When width='512' or height='512' is missing, 35pt dimensions are added after every
            // "<svg" tag. An SVG that is already 512 by 512 is resized by the two replacements
            // below instead. Example: <svg viewBox='0 0 24 24'> becomes <svg width='35pt'
            // height='35pt' viewBox='0 0 24 24'>.
            if (result != null)
            {
                if (!result.Contains("height='512'") || !result.Contains("width='512'"))
                {
                    result = result.Replace("<svg", "<svg width='35pt' height='35pt'");
                }
            }

            // Turns the standard 512 size into 35pt on both axes, so icons drawn at that size show
            // at the same size as the others.
            result = result?.Replace("height='512'", "height='35pt'");
            result = result?.Replace("width='512'", "width='35pt'");

            // Adds a %color% fill to each path, group and circle opening tag. Both "<g " and "<g>"
            // are covered, because a group tag may or may not carry attributes. Example: <path
            // d='M0'> becomes <path fill='%color%' d='M0'>.
            result = result?.Replace("<path", "<path fill='%color%'");
            result = result?.Replace("<g ", "<g fill='%color%'");
            result = result?.Replace("<circle ", "<circle fill='%color%'");
            result = result?.Replace("<g>", "<g fill='%color%'>");

            return result;
        }

        /// <summary>
        /// Builds an indented JSON dictionary of interface texts. Each word record adds a
        /// Portuguese and an English entry, followed by the program's home texts and the names and
        /// descriptions of the photo, testimonial and coupon gamification rules. Dictionary.Add
        /// throws on a repeated key, so two word records with the same Id or two gamification rules
        /// of the same type stop the method with an exception.
        /// </summary>
        private string CriarJsonConfig(Guid membroPaiId)
        {
            var word = new Dictionary<string, object>(0);

            foreach (var result in ObterLinguas(membroPaiId))
            {
                // The Portuguese key is the upper-cased Id text with every hyphen removed.
                word.Add(Util.ToUpperCase(result.Id.ToString().Replace("-", "")) ?? "", result.Portugues);
                // The English key removes only " - " sequences before adding the "Usa" suffix.
                // Whenever the Id text contains plain hyphens, this key keeps them and no longer
                // matches the Portuguese key.
                word.Add(Util.ToUpperCase(result.Id.ToString().Replace(" - ", "")) + "Usa", result.Ingles);
            }

            // The eight home-screen texts come straight from the program customization, each under
            // a fixed key, in Portuguese and English pairs.
            word.Add("CashbackHome", regrasFidelidadePostgreSql.Customizacao.CashbackHome);
            word.Add("HomeCashbackUsa", regrasFidelidadePostgreSql.Customizacao.CashbackHomeUsa);
            word.Add("NomePontosHome", regrasFidelidadePostgreSql.Customizacao.NomePontosHome);
            word.Add("HomePointsNameUsa", regrasFidelidadePostgreSql.Customizacao.NomePontosHomeUsa);
            word.Add("TextoCashbackHome", regrasFidelidadePostgreSql.Customizacao.TextoCashbackHome);
            word.Add("HomeCashbackTextUsa", regrasFidelidadePostgreSql.Customizacao.TextoCashbackHomeUsa);
            word.Add("TextoHome", regrasFidelidadePostgreSql.Customizacao.TextoHome);
            word.Add("HomeTextUsa", regrasFidelidadePostgreSql.Customizacao.TextoHomeUsa);

            // Only the photo, testimonial and coupon rule types add entries, four keys each. Other
            // gamification types are skipped.
            foreach (var result in regrasFidelidadePostgreSql.Gamificacao)
            {
                if (result.Tipo == SettingsEnum.TipoPontucacao.MinhaFoto)
                {
                    word.Add("Photo", result.Nome);
                    word.Add("PhotoUsa", result.NomeUsa);
                    word.Add("PhotoDescription", result.Descricao);
                    word.Add("PhotoDescriptionUsa", result.DescricaoUsa);
                }
                else if (result.Tipo == SettingsEnum.TipoPontucacao.Depoimento)
                {
                    word.Add("Testimony", result.Nome);
                    word.Add("TestimonyUsa", result.NomeUsa);
                    word.Add("TestimonyDescription", result.Descricao);
                    word.Add("TestimonyDescriptionUsa", result.DescricaoUsa);
                }
                else if (result.Tipo == SettingsEnum.TipoPontucacao.Cupom)
                {
                    word.Add("Coupon", result.Nome);
                    word.Add("CouponUsa", result.NomeUsa);
                    word.Add("CouponDescription", result.Descricao);
                    word.Add("CouponDescriptionUsa", result.DescricaoUsa);
                }
            }

            // Serialized with ObterConfiguracoes. The dictionary keys keep their exact casing,
            // while any object values would have their properties camel-cased.
            return ObterConfiguracoes(word);
        }
    }
}
