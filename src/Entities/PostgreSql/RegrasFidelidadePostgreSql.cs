/*
 * Describes a loyalty program's rule set as plain data objects that Newtonsoft.Json maps to and
 * from English JSON keys, while the C# properties keep Portuguese names.
 * RegrasFidelidadePostgreSql is the root: it holds scalar scoring flags and amounts and links to
 * every other class here, either as a single nested object or as a list. None of the classes has
 * behaviour. Only the root and the customization class have constructors, and these pre-create
 * some lists and nested objects so a freshly built instance can be walked without null checks on
 * those members.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    /// <summary>
    /// Root of the rule graph. The JsonProperty strings are the wire contract: a C# property can be
    /// renamed freely, but changing an attribute string changes which JSON key is read or written.
    /// Stored documents keyed under the old name would then deserialize that member to its default.
    /// </summary>
    public class RegrasFidelidadePostgreSql
    {

        /// <summary>
        /// Held as decimal, so values such as 0.1 round-trip exactly. Nothing here limits its range
        /// or says whether it is a fraction or a whole-number percentage.
        /// </summary>
        [JsonProperty("ConversionPercent")]
        public decimal PorcentagemDeConversao { get; set; }

        /// <summary>
        /// The value-based scoring setting is split over a flag and two decimal amounts, and the
        /// WithDouble variant below repeats the same shape. This class only stores them and never
        /// checks that the amounts are non-zero when the flag is set.
        /// </summary>
        [JsonProperty("ScoreBasedOnValue")]
        public bool PontuarBaseadoEmValor { get; set; }

        [JsonProperty("ScoreBasedOnValueValueReal")]
        public decimal PontuarBaseadoEmValorValorReal { get; set; }

        [JsonProperty("ScoreBasedOnValueValuePoint")]
        public decimal PontuarBaseadoEmValorValorPonto { get; set; }

        [JsonProperty("ScoreBasedOnValueWithDouble")]
        public bool PontuarBaseadoEmValorComDobro { get; set; }

        [JsonProperty("ScoreBasedOnValueWithDoubleValueReal")]
        public decimal PontuarBaseadoEmValorComDobroValorReal { get; set; }

        [JsonProperty("ScoreBasedOnValueWithDoubleValuePoint")]
        public decimal PontuarBaseadoEmValorComDobroValorPonto { get; set; }

        /// <summary>
        /// Contatos, Config and PontosNoCatalogo are not created by the constructor. On a new
        /// instance, or after deserializing JSON that lacks those keys, they are null, so callers
        /// must check them before dereferencing.
        /// </summary>
        [JsonProperty("Contacts")]
        public RegrasContatoFidelidadePostgreSql Contatos { get; set; }

        [JsonProperty("Settings")]
        public RegrasConfigFidelidadePostgreSql Config { get; set; }

        /// <summary>
        /// The lists are typed as IList, and the constructor fills them with List instances. Under
        /// Newtonsoft's default null handling, an explicit JSON null for the key still sets the
        /// property to null.
        /// </summary>
        [JsonProperty("Levels")]
        public IList<RegrasNivelFidelidadePostgreSql> Niveis { get; set; }

        [JsonProperty("Gamification")]
        public IList<RegrasGamificacaoFidelidadePostgreSql> Gamificacao { get; set; }

        [JsonProperty("PointsExtra")]
        public IList<RegrasPontosExtraFidelidadePostgreSql> PontosExtra { get; set; }

        [JsonProperty("Customization")]
        public RegrasCustomizacaoFidelidadePostgreSql Customizacao { get; set; }

        [JsonProperty("AdditionalSettings")]
        public RegrasConfiguracoesAdicionaisFidelidadePostgreSql ConfiguracoesAdicionais { get; set; }

        [JsonProperty("PointsMoreMoney")]
        public RegrasPontosMaisDinheiroFidelidadePostgreSql PontosMaisDinheiro { get; set; }

        [JsonProperty("ExtraPage")]
        public RegrasPaginaExtraFidelidadePostgreSql PaginaExtra { get; set; }

        [JsonProperty("PointsInTheCatalog")]
        public RegrasPontosNoCatalogoFidelidadePostgreSql PontosNoCatalogo { get; set; }

        [JsonProperty("Campaign")]
        public IList<RegrasCampanhaFidelidadePostgreSql> Campanha { get; set; }

        [JsonProperty("PaymentMethod")]
        public IList<RegrasMeioDePagamentoFidelidadePostgreSql> MetodoDePagamento { get; set; }

        /// <summary>
        /// Pre-creates five lists and four nested objects. With Newtonsoft's default object
        /// creation handling, deserialization populates these existing instances instead of
        /// replacing them, so list items read from JSON are appended to the empty lists made here.
        /// </summary>
        public RegrasFidelidadePostgreSql()
        {
            // Capacity 0 allocates no backing array until the first Add, after which the list
            // grows on demand.
            Niveis = new List<RegrasNivelFidelidadePostgreSql>(0);
            Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>(0);
            PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>(0);

            Customizacao = new RegrasCustomizacaoFidelidadePostgreSql();
            PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql();
            PaginaExtra = new RegrasPaginaExtraFidelidadePostgreSql();

            Campanha = new List<RegrasCampanhaFidelidadePostgreSql>(0);
            MetodoDePagamento = new List<RegrasMeioDePagamentoFidelidadePostgreSql>(0);
            ConfiguracoesAdicionais = new RegrasConfiguracoesAdicionaisFidelidadePostgreSql();
        }

    }

    /// <summary>
    /// Plan settings are kept as plain strings. Limites and Menu are opaque text to this class, and
    /// it imposes no inner format on them.
    /// </summary>
    public class RegrasConfigFidelidadePostgreSql
    {
        [JsonProperty("PlanCode")]
        public string CodigoPlano { get; set; }

        /// <summary>
        /// This is the only property in this file without a JsonProperty attribute. By default
        /// Newtonsoft writes and reads it under the key NomePlano rather than under an English
        /// name.
        /// </summary>
        public string NomePlano { get; set; }

        [JsonProperty("Plan")]
        public string Plano { get; set; }

        [JsonProperty("Limits")]
        public string Limites { get; set; }

        [JsonProperty("Menu")]
        public string Menu { get; set; }

    }

    /// <summary>
    /// Contact settings. Each Usa-suffixed string sits beside an unsuffixed string of the same
    /// role. The class stores both and does not choose between them, whatever EnviarPeloMeuDominio
    /// holds.
    /// </summary>
    public class RegrasContatoFidelidadePostgreSql
    {
        [JsonProperty("SubmitByMyDomain")]
        public bool EnviarPeloMeuDominio { get; set; }

        [JsonProperty("ContactEmail")]
        public string EmailParaContato { get; set; }

        [JsonProperty("ContactEmailUsa")]
        public string EmailParaContatoUsa { get; set; }

        [JsonProperty("ShootingEmail")]
        public string EmailParaDisparo { get; set; }

        [JsonProperty("ShootingEmailUsa")]
        public string EmailParaDisparoUsa { get; set; }

    }

    /// <summary>
    /// One extra-points entry. Title and Question keep English C# names while the other members are
    /// Portuguese, and Tempo is a bare int with no unit given here.
    /// </summary>
    public class RegrasPontosExtraFidelidadePostgreSql
    {
        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("Question")]
        public string Question { get; set; }

        [JsonProperty("Time")]
        public int Tempo { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        /// <summary>
        /// Under Newtonsoft's defaults an enum serializes as its numeric value unless a string
        /// converter is configured. If SettingsEnum.TipoPontucacao members lack explicit values,
        /// reordering them would change what already stored numbers mean.
        /// </summary>
        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

    }

    /// <summary>
    /// A loyalty level. Nothing here sorts by Ordem or checks that Pontos rises with it, so the
    /// order of Niveis is simply whatever the JSON or the caller supplied.
    /// </summary>
    public class RegrasNivelFidelidadePostgreSql
    {
        [JsonProperty("Order")]
        public int Ordem { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

    }

    /// <summary>
    /// Gamification entry. It has the same members as a campaign entry plus Cupom.
    /// </summary>
    public class RegrasGamificacaoFidelidadePostgreSql
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("NameUsa")]
        public string NomeUsa { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("DescriptionUsa")]
        public string DescricaoUsa { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }

    }

    /// <summary>
    /// This type has the same members as RegrasGamificacaoFidelidadePostgreSql apart from Cupom. It
    /// is still a separate type, so the root's Gamificacao and Campanha lists cannot hold each
    /// other's items.
    /// </summary>
    public class RegrasCampanhaFidelidadePostgreSql
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("NameUsa")]
        public string NomeUsa { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("DescriptionUsa")]
        public string DescricaoUsa { get; set; }

        [JsonProperty("Type")]
        public SettingsEnum.TipoPontucacao Tipo { get; set; }

        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

    }

    /// <summary>
    /// Display customization for the program. Colors, banners, icons, texts, CSS and script are all
    /// free strings with no format check. Each extension field travels beside the content field it
    /// pairs with, for example Banner with ExtensaoBanner.
    /// </summary>
    public class RegrasCustomizacaoFidelidadePostgreSql
    {
        [JsonProperty("ProgramName")]
        public string NomePrograma { get; set; }

        [JsonProperty("VisibleOnPages")]
        public string VisivelNasPaginas { get; set; }

        [JsonProperty("HomeText")]
        public string TextoHome { get; set; }

        [JsonProperty("HomeTextUsa")]
        public string TextoHomeUsa { get; set; }

        [JsonProperty("Position")]
        public string Posicao { get; set; }

        [JsonProperty("TextColor")]
        public string CorTexto { get; set; }

        [JsonProperty("ColorButton")]
        public string CorBotao { get; set; }

        [JsonProperty("InternalColorText")]
        public string CorInternaTexto { get; set; }

        [JsonProperty("InternalColor")]
        public string CorInterna { get; set; }

        [JsonProperty("PointsName")]
        public string NomePontos { get; set; }

        [JsonProperty("RemoveBrand")]
        public bool RemoverMarca { get; set; }

        [JsonProperty("Banner")]
        public string Banner { get; set; }

        [JsonProperty("BannerExtension")]
        public string ExtensaoBanner { get; set; }

        [JsonProperty("HomeBanner")]
        public string BannerHome { get; set; }

        [JsonProperty("HomePointsName")]
        public string NomePontosHome { get; set; }

        [JsonProperty("HomePointsNameUsa")]
        public string NomePontosHomeUsa { get; set; }

        [JsonProperty("HomeCashbackText")]
        public string TextoCashbackHome { get; set; }

        [JsonProperty("HomeCashbackTextUsa")]
        public string TextoCashbackHomeUsa { get; set; }

        [JsonProperty("HomeCashback")]
        public bool CashbackHome { get; set; }

        [JsonProperty("HomeCashbackUsa")]
        public bool CashbackHomeUsa { get; set; }

        [JsonProperty("HomeBannerExtension")]
        public string ExtensaoBannerHome { get; set; }

        [JsonProperty("CardIcon")]
        public string CardIcon { get; set; }

        [JsonProperty("CardIconExtension")]
        public string CardIconExtension { get; set; }

        [JsonProperty("AnimatedClass")]
        public string ClassAnimado { get; set; }

        [JsonProperty("Icon")]
        public string Icone { get; set; }

        [JsonProperty("IconExtension")]
        public string ExtensaoIcone { get; set; }

        [JsonProperty("HideMobile")]
        public bool OcultarMobile { get; set; }

        [JsonProperty("HideDesktop")]
        public bool OcultarDesktop { get; set; }

        [JsonProperty("HideText")]
        public bool OcultarTexto { get; set; }

        [JsonProperty("HideIcon")]
        public bool OcultarIcone { get; set; }

        [JsonProperty("HideProduct")]
        public bool OcultarProduto { get; set; }

        [JsonProperty("HideCoupon")]
        public bool OcultarCupom { get; set; }

        /// <summary>
        /// AtivarScript is a separate flag from the JavaScript text below, so storing script text
        /// does not by itself set this flag.
        /// </summary>
        [JsonProperty("EnableScript")]
        public bool AtivarScript { get; set; }

        [JsonProperty("ContentsHelp")]
        public string ConteudoAjuda { get; set; }

        [JsonProperty("DistributedBy")]
        public string DistribuidoPor { get; set; }

        [JsonProperty("Style")]
        public string Style { get; set; }

        [JsonProperty("JavaScript")]
        public string JavaScript { get; set; }

        [JsonProperty("Menu")]
        public string Menu { get; set; }

        [JsonProperty("ClassAnimatedText")]
        public string ClassTextoAnimado { get; set; }

        [JsonProperty("TextMobileButton")]
        public string TextoBotaoMobile { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        /// <summary>
        /// This is the only list outside the root. This class's constructor creates it empty, so
        /// the Customizacao of a new root already has a non-null MenuApp.
        /// </summary>
        [JsonProperty("AppMenu")]
        public IList<RegrasCustomizacaoMenuFidelidadePostgreSql> MenuApp { get; set; }

        public RegrasCustomizacaoFidelidadePostgreSql()
        {
            MenuApp = new List<RegrasCustomizacaoMenuFidelidadePostgreSql>(0);
        }
    }

    /// <summary>
    /// One app menu entry. Ativo and AtivoUsa are independent flags, so an item can be on for one
    /// and off for the other.
    /// </summary>
    public class RegrasCustomizacaoMenuFidelidadePostgreSql
    {
        [JsonProperty("Order")]
        public int Ordem { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("ActiveUsa")]
        public bool AtivoUsa { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("NameUsa")]
        public string NomeUsa { get; set; }

        [JsonProperty("Title")]
        public string Titulo { get; set; }

        [JsonProperty("TitleUsa")]
        public string TituloUsa { get; set; }

        [JsonProperty("Icon")]
        public string Icone { get; set; }

        [JsonProperty("Svg")]
        public string Svg { get; set; }

    }

    /// <summary>
    /// Catalog display settings. Ativo and MostrarNoCatalogo are two independent booleans, and the
    /// class does not tie one to the other.
    /// </summary>
    public class RegrasPontosNoCatalogoFidelidadePostgreSql
    {
        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("ShowInCatalog")]
        public bool MostrarNoCatalogo { get; set; }

        [JsonProperty("TextColor")]
        public string CorTexto { get; set; }

        [JsonProperty("Text")]
        public string Texto { get; set; }

        [JsonProperty("TextUsa")]
        public string TextoUsa { get; set; }

    }

    /// <summary>
    /// Extra page settings. Script and Estilo hold raw text, and Estilo is written under the JSON
    /// key Style.
    /// </summary>
    public class RegrasPaginaExtraFidelidadePostgreSql
    {
        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("ShowPage")]
        public bool MostrarPagina { get; set; }

        [JsonProperty("Script")]
        public string Script { get; set; }

        [JsonProperty("Style")]
        public string Estilo { get; set; }

    }

    /// <summary>
    /// Points-plus-money settings. ValorMinimo and ValorMaximo are stored as given, and no check
    /// here keeps the minimum at or below the maximum.
    /// </summary>
    public class RegrasPontosMaisDinheiroFidelidadePostgreSql
    {
        [JsonProperty("TextButton")]
        public string TextoBotao { get; set; }

        [JsonProperty("TextButtonUsa")]
        public string TextoBotaoUsa { get; set; }

        [JsonProperty("Color")]
        public string Cor { get; set; }

        [JsonProperty("ShowValueWidget")]
        public bool MostrarValorWidget { get; set; }

        [JsonProperty("TextColor")]
        public string CorTexto { get; set; }

        [JsonProperty("Message")]
        public string Mensagem { get; set; }

        [JsonProperty("MessageUsa")]
        public string MensagemUsa { get; set; }

        [JsonProperty("SuccessMessage")]
        public string MensagemSucesso { get; set; }

        [JsonProperty("SuccessMessageUsa")]
        public string MensagemSucessoUsa { get; set; }

        [JsonProperty("ErrorMessage")]
        public string MensagemErro { get; set; }

        [JsonProperty("ErrorMessageUsa")]
        public string MensagemErroUsa { get; set; }

        [JsonProperty("MinimumValue")]
        public decimal ValorMinimo { get; set; }

        [JsonProperty("MaximumValue")]
        public decimal ValorMaximo { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

        [JsonProperty("ShowOnSite")]
        public bool MostrarNoSite { get; set; }

    }

    /// <summary>
    /// Holds a single string. The root constructor creates this object, so ConfiguracoesAdicionais
    /// is non-null on a new root, but PontuarTipo itself starts null.
    /// </summary>
    public class RegrasConfiguracoesAdicionaisFidelidadePostgreSql
    {
        [JsonProperty("ScoreType")]
        public string PontuarTipo { get; set; }

    }

    /// <summary>
    /// Payment-method scoring entry. It uses SettingsEnum.TipoPontuacaoExtra, a different enum from
    /// the TipoPontucacao used by the other list entries. Like the root's value-based pair, it
    /// stores a point amount and a real amount side by side.
    /// </summary>
    public class RegrasMeioDePagamentoFidelidadePostgreSql
    {
        [JsonProperty("Type")]
        public SettingsEnum.TipoPontuacaoExtra Tipo { get; set; }

        [JsonProperty("ValuePoint")]
        public decimal ValorPonto { get; set; }

        /// <summary>
        /// The C# name ValorReais is spelled differently from the root's ValorReal properties, but
        /// only the attribute string ValueReal matters on the wire.
        /// </summary>
        [JsonProperty("ValueReal")]
        public decimal ValorReais { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }

    }
}
