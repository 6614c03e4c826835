/*
 * Supplies bilingual user-facing texts: fixed messages, error messages with an appended detail,
 * and multi-line descriptions for points entries. It also provides the key/value localizer table
 * read from an embedded JSON resource. Every text goes through IsUsa, so any language starting
 * with "en" gets English and everything else gets Portuguese. Descricao assembles descriptions
 * from (Portuguese label, English label, value) tuples, and Formatar renders the values in pt-BR
 * or en-US culture; the partner order descriptions in the other part of this class reuse it. The
 * localizer table is loaded once, lazily, on the first Localizers call and shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace LordaVio.Shared.Packages.ResourceManager
{
    /// <summary>
    /// Texts in the caller's language: "en..." (en-us) gets English, anything else (pt-br, empty) Portuguese.
    /// Each takes the language first and is also an extension of it (the files write both
    /// RManagerLang.JaCadastrado(language) and language.JaCadastrado()).
    /// Messages are one sentence; descriptions of points entries are a title and "label: value" lines joined by
    /// "&amp;#10;" (the line break the entries' texts use), values written in the language's culture.
    /// </summary>
    public static partial class RManagerLang
    {
        /// <summary>
        /// The five literal characters of the HTML line-feed entity, not a newline character; a
        /// plain-text reader sees them as written.
        /// </summary>
        private const string Linha = "&#10;";
        /// <summary>
        /// Fallback keys in localizers.json: the file must contain both, or Localizers throws
        /// KeyNotFoundException for an unknown language.
        /// </summary>
        private const string PortuguesBrasil = "pt-br";
        private const string InglesEua = "en-us";

        private static readonly CultureInfo CulturaBrasil = new CultureInfo("pt-BR");
        private static readonly CultureInfo CulturaEua = new CultureInfo("en-US");

        /// <summary>
        /// Lazy's default mode runs CarregarLocalizers once, even under concurrent first calls; if
        /// it throws, the same exception is rethrown on every later access.
        /// </summary>
        private static readonly Lazy<IDictionary<string, IDictionary<string, string>>> Textos =
            new Lazy<IDictionary<string, IDictionary<string, string>>>(CarregarLocalizers);

        /// <summary>
        /// For example, "en-us", " EN-GB" and "english" are English, while "pt-br", "es", null and
        /// blank are Portuguese.
        /// </summary>
        public static bool IsUsa(this string language)
            => !string.IsNullOrWhiteSpace(language) && language.Trim().StartsWith("en", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The localizer texts of a language (keys in lower case), from the embedded Resources/localizers.json.
        /// A language the file doesn't have gets English when it is English, else Portuguese. Each call gets its
        /// own copy.
        /// </summary>
        public static IDictionary<string, string> Localizers(string language)
        {
            // Trimmed and lower-cased, so " PT-BR " matches the pt-br key.
            var lingua = language?.Trim().ToLowerInvariant() ?? string.Empty;

            // A missing language falls back by its prefix: "en-gb" goes to en-us and "es" to
            // pt-br.
            if (!Textos.Value.ContainsKey(lingua))
                lingua = IsUsa(language) ? InglesEua : PortuguesBrasil;

            // A fresh case-insensitive copy, so callers may add or change entries without touching
            // the shared table, and may look up keys in any case.
            return new Dictionary<string, string>(Textos.Value[lingua], StringComparer.OrdinalIgnoreCase);
        }

        private static IDictionary<string, IDictionary<string, string>> CarregarLocalizers()
        {
            var assembly = typeof(RManagerLang).GetTypeInfo().Assembly;
            // First throws InvalidOperationException when no embedded resource name ends with
            // localizers.json; when several match, the first listed wins.
            var recurso = assembly.GetManifestResourceNames().First(x => x.EndsWith("localizers.json", StringComparison.OrdinalIgnoreCase));

            using (var leitor = new StreamReader(assembly.GetManifestResourceStream(recurso)))
            {
                // Expects a JSON object of language objects, each mapping keys to strings, such as
                // {"pt-br": {"k": "v"}, "en-us": {...}}.
                var linguas = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(leitor.ReadToEnd());

                // Language names are lower-cased so lookups match the normalized key in
                // Localizers; two names that differ only by case make ToDictionary throw
                // ArgumentException.
                return linguas.ToDictionary(x => x.Key.ToLowerInvariant(), x => (IDictionary<string, string>)x.Value, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// The single switch every message uses; both texts are always built as arguments, and only
        /// one is returned.
        /// </summary>
        private static string Texto(string language, string portugues, string ingles) => IsUsa(language) ? ingles : portugues;

        #region Mensagens

        /// <summary>
        /// Takes the field list twice so each language can name the fields in its own words.
        /// </summary>
        public static string CampoObrigatorio(this string language, string campos, string camposUsa)
            => Texto(language, $"Campo obrigatório não informado: {campos}", $"Required field not informed: {camposUsa}");

        /// <summary>
        /// Without a record name the sentence uses a generic subject, "Registro já cadastrado.";
        /// with "E-mail" it reads "E-mail already registered." in English.
        /// </summary>
        public static string JaCadastrado(this string language, string registro = null)
            => string.IsNullOrWhiteSpace(registro)
                ? Texto(language, "Registro já cadastrado.", "Record already registered.")
                : Texto(language, $"{registro} já cadastrado.", $"{registro} already registered.");

        public static string NenhumRegistro(this string language) => Texto(language, "Nenhum registro encontrado.", "No record found.");

        public static string NenhumEmail(this string language) => Texto(language, "Nenhum e-mail informado.", "No e-mail informed.");

        public static string UsuarioNaoCadastrado(this string language) => Texto(language, "Usuário não cadastrado.", "User not registered.");

        public static string ClienteAtualizadoManual(this string language)
            => Texto(language, "Cliente atualizado manualmente: somente o próprio cliente pode alterar estes dados.",
                "Customer updated manually: only the customer can change this data.");

        public static string InformeLojaId(this string language) => Texto(language, "Informe o id da loja.", "Inform the store id.");

        public static string InformeParceiroId(this string language) => Texto(language, "Informe o id do parceiro.", "Inform the partner id.");

        public static string InformeParaIndicacao(this string language) => Texto(language, "Informe os dados da indicação.", "Inform the referral data.");

        public static string IntegracaoNaoConfigParceiro(this string language)
            => Texto(language, "Integração com o parceiro não configurada.", "Integration with the partner not configured.");

        public static string RegraGameNaoConfig(this string language)
            => Texto(language, "Regra de gamificação não configurada.", "Gamification rule not configured.");

        public static string RegraIndicacaoNaoConfig(this string language)
            => Texto(language, "Regra de indicação não configurada.", "Referral rule not configured.");

        public static string NenhumProduto(this string language) => Texto(language, "Nenhum produto encontrado.", "No product found.");

        public static string NenhumCupom(this string language) => Texto(language, "Cupom não encontrado.", "Coupon not found.");

        public static string CupomEnviado(this string language) => Texto(language, "Cupom já enviado.", "Coupon already sent.");

        public static string ErroCupom(this string language) => Texto(language, "Não foi possível gerar o cupom.", "Could not generate the coupon.");

        public static string NenhumJogo(this string language)
            => Texto(language, "Nenhuma participação na gamificação encontrada.", "No gamification entry found.");

        public static string NpsNaoConfig(this string language) => Texto(language, "Pesquisa NPS não configurada.", "NPS survey not configured.");

        public static string NpsJaEnviada(this string language)
            => Texto(language, "Você já respondeu a esta pesquisa, aguarde um novo período.", "You have already answered this survey, please wait for a new period.");

        public static string IndicarAmigo(this string language) => Texto(language, "Indique um amigo", "Refer a friend");

        public static string IndicarAmigoGanhe(this string language)
            => Texto(language, "Indique um amigo e ganhe desconto", "Refer a friend and get a discount");

        public static string IndicadoSucesso(this string language) => Texto(language, "Indicação realizada com sucesso.", "Referral made successfully.");

        public static string IndicadoDuplicada(this string language) => Texto(language, "Esta indicação já foi realizada.", "This referral has already been made.");

        /// <summary>
        /// The document number goes into the sentence; the erro detail, when not blank, follows
        /// after one space.
        /// </summary>
        public static string ErroPromocao(this string language, string erro, string documento)
            => Erro(language, $"Não foi possível cadastrar a promoção de indicação do documento {documento}.",
                $"Could not register the referral promotion of document {documento}.", erro);

        public static string ErroCupomIndicacao(this string language, string erro, string documento)
            => Erro(language, $"Não foi possível cadastrar o cupom de indicação do documento {documento}.",
                $"Could not register the referral coupon of document {documento}.", erro);

        /// <summary>
        /// A blank erro returns the sentence alone, so no trailing space appears.
        /// </summary>
        private static string Erro(string language, string portugues, string ingles, string erro)
        {
            var texto = Texto(language, portugues, ingles);
            return string.IsNullOrWhiteSpace(erro) ? texto : $"{texto} {erro}";
        }

        #endregion

        #region Descrições dos lançamentos de pontos

        /// <summary>
        /// Data is a preformatted string, so it appears exactly as passed and is never reformatted
        /// by culture. For example, en-us with data null and localVenda "Web" gives "Points for
        /// signing up&amp;#10;Place of sale: Web".
        /// </summary>
        public static string Cadastro(this string language, string data, string localVenda)
            => Descricao(language, "Pontos por cadastro", "Points for signing up", Data(data), LocalVenda(localVenda));

        public static string Aniversario(this string language, string data, string localVenda, string dataAniversario)
            => Descricao(language, "Pontos de aniversário", "Birthday points", Data(data), LocalVenda(localVenda),
                ("Aniversário", "Birthday", dataAniversario));

        public static string Cupom(this string language, string data, string localVenda, string cupom)
            => Descricao(language, "Pontos por cupom", "Coupon points", Data(data), LocalVenda(localVenda), ("Cupom", "Coupon", cupom));

        public static string Depoimento(this string language, string data, string localVenda, string depoimento)
            => Descricao(language, "Pontos por depoimento", "Testimony points", Data(data), LocalVenda(localVenda),
                ("Depoimento", "Testimony", depoimento));

        public static string Foto(this string language, string data, string localVenda, string foto)
            => Descricao(language, "Pontos por foto", "Photo points", Data(data), LocalVenda(localVenda), ("Foto", "Photo", foto));

        public static string Pesquisa(this string language, string data, string localVenda, string resposta)
            => Descricao(language, "Pontos por pesquisa NPS", "NPS survey points", Data(data), LocalVenda(localVenda),
                ("Resposta", "Answer", resposta));

        public static string Indicacao(this string language, string data, string localVenda, string indicacao)
            => Descricao(language, "Pontos por indicação", "Referral points", Data(data), LocalVenda(localVenda),
                ("Indicação", "Referral", indicacao));

        /// <summary>
        /// Manual entries list the responsible person first, then date, place of sale and rule.
        /// </summary>
        public static string Outros(this string language, string responsavel, string data, string localVenda, string regra)
            => Descricao(language, "Pontos lançados manualmente", "Points added manually", Responsavel(responsavel), Data(data),
                LocalVenda(localVenda), Regra(regra));

        /// <summary>
        /// Prize and coupon lead, then date, responsible and place of sale; the field order here is
        /// the line order in the text.
        /// </summary>
        public static string Resgate(this string language, string premio, string cupom, string data, string responsavel, string localVenda)
            => Descricao(language, "Resgate de prêmio", "Prize redemption", ("Prêmio", "Prize", premio), ("Cupom", "Coupon", cupom),
                Data(data), Responsavel(responsavel), LocalVenda(localVenda));

        public static string Estorno(this string language, string lancamento, string data, string responsavel, string localVenda)
            => Descricao(language, "Estorno", "Reversal", ("Lançamento", "Entry", lancamento), Data(data), Responsavel(responsavel),
                LocalVenda(localVenda));

        #endregion

        /// <summary>A title and one "label: value" line per field that has a value.</summary>
        private static string Descricao(string language, string tituloPortugues, string tituloIngles, params (string Portugues, string Ingles, object Valor)[] campos)
        {
            // The language is resolved once, so title, labels and number culture always agree.
            var usa = IsUsa(language);
            var cultura = usa ? CulturaEua : CulturaBrasil;
            var linhas = new List<string> { usa ? tituloIngles : tituloPortugues };

            foreach (var campo in campos)
            {
                var valor = Formatar(campo.Valor, cultura);

                // A null or blank value drops the whole line, label included; the title line is
                // always kept, so all-empty fields give just the title.
                if (!string.IsNullOrWhiteSpace(valor))
                    linhas.Add($"{(usa ? campo.Ingles : campo.Portugues)}: {valor}");
            }

            // With only the title there is no separator; n lines get n-1 separators.
            return string.Join(Linha, linhas);
        }

        private static string Formatar(object valor, CultureInfo cultura)
        {
            // Order matters: decimal, double and float are IFormattable too, so they must be
            // matched before the IFormattable case to get two decimals.
            switch (valor)
            {
                case null:
                    return null;
                case decimal numero:
                    // N2 groups thousands and rounds to two decimals: 1234.5m gives 1.234,50 in
                    // pt-BR and 1,234.50 in en-US.
                    return numero.ToString("N2", cultura);
                case double numero:
                    return numero.ToString("N2", cultura);
                case float numero:
                    return numero.ToString("N2", cultura);
                case IFormattable formatavel:
                    // Other formattable values use their general format in the culture; for
                    // example, the int 1234 stays 1234, without grouping.
                    return formatavel.ToString(null, cultura);
                default:
                    // Strings and other non-formattable values pass through their own ToString.
                    return valor.ToString();
            }
        }

        /// <summary>
        /// Shared label tuples, so every description uses the same wording for date, place of sale,
        /// responsible and rule.
        /// </summary>
        private static (string, string, object) Data(string data) => ("Data", "Date", data);

        private static (string, string, object) LocalVenda(string localVenda) => ("Local da venda", "Place of sale", localVenda);

        private static (string, string, object) Responsavel(string responsavel) => ("Responsável", "Responsible", responsavel);

        private static (string, string, object) Regra(string regra) => ("Regra", "Rule", regra);
    }
}
