using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;

namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>
    /// The product's general helpers, called both as Util.X(value) and as extension methods value.X().
    /// Text helpers give back null for a null text.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// An IANA id. ConvertTimeBySystemTimeZoneId throws TimeZoneNotFoundException on a host
        /// that cannot resolve it.
        /// </summary>
        private const string FusoHorarioBrasilia = "America/Sao_Paulo";

        /// <summary>Environment variables holding the secrets of EncryptOne/DecryptOne and of EncryptTwo.</summary>
        private const string VariavelChaveUm = "crypto_key_one";
        private const string VariavelChaveDois = "crypto_key_two";

        /// <summary>
        /// Used only when a variable above is not set (development machines), followed by the variable's name so each
        /// scheme keeps its own secret; production sets its own secrets.
        /// </summary>
        private const string ChavePadraoDesenvolvimento = "lordavio-development-key:";

        /// <summary>
        /// The fallback message of IsNullWithException. ChaveLocalizadaNulo is the key looked up
        /// for its translated form.
        /// </summary>
        private const string MensagemPadraoNulo = "Nenhum registro encontrado.";
        private const string ChaveLocalizadaNulo = "lbnenhumregistroencontrado";

        private const string CaracteresSenha = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        /// <summary>
        /// Appended by LinkWithUtm.
        /// </summary>
        private const string ParametrosUtm = "utm_source=lordavio&utm_medium=email&utm_campaign=fidelidade";

        /// <summary>
        /// One shared client for every web call below, so connections are reused. Requests pass
        /// through CdnsHttpHandler.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient(new LordaVio.Shared.Packages.Common.Cdns.Services.CdnsHttpHandler());

        /// <summary>Text dates the partners send: Brazilian day-first forms and ISO forms, tried in this order.</summary>
        private static readonly string[] FormatosData =
        {
            "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm:ss", "dd/MM/yy", "d/M/yy",
            "dd-MM-yyyy", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
            "yyyy-MM-ddTHH:mm:ssK", "yyyy/MM/dd"
        };

        #region Datas

        /// <summary>The current date and time in Brasília (time zone America/Sao_Paulo).</summary>
        public static DateTime DataHoraBrasilia => TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, FusoHorarioBrasilia);

        public static bool IsDate(this string data)
        {
            return TryParseData(data, out _);
        }

        /// <summary>The date written in the text, or DateTime.MinValue when the text is not a date.</summary>
        public static DateTime ToDate(this string data)
        {
            // MinValue doubles as "not a date"; call IsDate first when MinValue could be a real
            // value.
            return TryParseData(data, out var resultado) ? resultado : DateTime.MinValue;
        }

        /// <summary>Whole days from inicio to fim (negative when fim is earlier); 0 when fim is unknown.</summary>
        public static int TotalDays(this DateTime inicio, DateTime? fim)
        {
            // The cast truncates toward zero: 1.9 days gives 1, and -1.9 gives -1.
            return fim.HasValue ? (int)(fim.Value - inicio).TotalDays : 0;
        }

        /// <summary>
        /// Order matters. The exact formats come first, so "01/02/2024" is always 1 February (day
        /// first). Then pt-BR parsing is tried, and the server culture last.
        /// </summary>
        private static bool TryParseData(string data, out DateTime resultado)
        {
            resultado = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(data))
            {
                return false;
            }

            var texto = data.Trim();
            return DateTime.TryParseExact(texto, FormatosData, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultado)
                || DateTime.TryParse(texto, CultureInfo.GetCultureInfo("pt-BR"), DateTimeStyles.None, out resultado)
                || DateTime.TryParse(texto, CultureInfo.CurrentCulture, DateTimeStyles.None, out resultado);
        }

        #endregion

        #region Conversões

        /// <summary>A decimal from text; accepts "1234.56", "1234,56", "1,234.56" and "1.234,56". 0 for an empty text.</summary>
        public static decimal ToDecimal(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor))
            {
                return decimal.Zero;
            }

            var texto = valor.Trim();
            var virgula = texto.LastIndexOf(',');
            var ponto = texto.LastIndexOf('.');
            // Whichever separator comes last is the decimal one. "1.234,56" drops the dots and
            // turns the comma into a point: 1234.56. "1,234.56" drops the commas. A lone comma is
            // decimal: "1,234" gives 1.234.
            if (virgula > ponto)
            {
                texto = texto.Replace(".", string.Empty).Replace(',', '.');
            }
            else if (virgula >= 0)
            {
                texto = texto.Replace(",", string.Empty);
            }

            // Throws FormatException for other text, e.g. "R$ 10".
            return decimal.Parse(texto, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        /// <summary>An int from text; 0 for an empty text.</summary>
        public static int ToInt(this string valor)
        {
            // Throws on non-digit text, and OverflowException above int range.
            return string.IsNullOrWhiteSpace(valor) ? 0 : int.Parse(valor.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>A long from text; 0 for an empty text.</summary>
        public static long ToLong(this string valor)
        {
            return string.IsNullOrWhiteSpace(valor) ? 0L : long.Parse(valor.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>A Guid from text; Guid.Empty for an empty text.</summary>
        public static Guid ToGuid(this string valor)
        {
            // Guid.Parse throws FormatException on a malformed Guid.
            return string.IsNullOrWhiteSpace(valor) ? Guid.Empty : Guid.Parse(valor.Trim());
        }

        /// <summary>The document id when it is a Guid, else a new Guid (the ids of the Mongo documents).</summary>
        public static string ToId(string id)
        {
            // A non-Guid id is replaced, not kept: "abc" gives a fresh Guid on each call.
            return Guid.TryParse(id, out _) ? id : Guid.NewGuid().ToString();
        }

        /// <summary>True when the text is made only of digits.</summary>
        public static bool IsNumber(this string valor)
        {
            // Only ASCII 0-9 count, so "-1" and "1.5" are false. A long run of digits still passes
            // here and can overflow ToInt.
            return !string.IsNullOrWhiteSpace(valor) && valor.Trim().All(char.IsAsciiDigit);
        }

        /// <summary>The value without its decimal places (truncated: 10.99 points are 10 points).</summary>
        public static decimal RemoveDecimal(this decimal valor)
        {
            // Truncates toward zero, so -10.99 gives -10.
            return Math.Truncate(valor);
        }

        /// <summary>The value cut to the given number of decimal places, never rounded up (a maximum stays a maximum).</summary>
        public static decimal AdicionarCasaDecimal(this decimal valor, int casas)
        {
            // ToZero: 1.239 to 2 places gives 1.23, and -1.239 gives -1.23.
            return Math.Round(valor, casas, MidpointRounding.ToZero);
        }

        /// <summary>A money amount in Brazilian reais, e.g. "R$ 1.234,56".</summary>
        public static string GetMoneyReal(decimal valor)
        {
            // Fixed separators, not the server culture, so the output is the same on any host.
            // 1234.5 gives "R$ 1.234,50"; -5 gives "R$ -5,00".
            var formato = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = ".", NumberDecimalDigits = 2 };
            return "R$ " + valor.ToString("N2", formato);
        }

        #endregion

        #region Textos

        public static string ToLowerCase(this string texto)
        {
            // Invariant casing, so the result does not depend on the server culture.
            return texto?.ToLowerInvariant();
        }

        public static string ToUpperCase(this string texto)
        {
            return texto?.ToUpperInvariant();
        }

        /// <summary>Each word with a capital first letter: "JOÃO DA SILVA" gives "João Da Silva".</summary>
        public static string ToTitleCase(this string texto)
        {
            // ToTitleCase leaves all-caps words as they are, hence the lowercasing first; "da"
            // becomes "Da".
            return texto == null ? null : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(texto.ToLowerInvariant());
        }

        /// <summary>A CPF, CNPJ, phone or zip code without its punctuation and spaces ("123.456.789-09" gives "12345678909").</summary>
        public static string ToReplaceCpfCnpj(this string documento)
        {
            // Letters are kept too, so "ab-12" gives "ab12"; any Unicode letter or digit stays.
            return documento == null ? null : new string(documento.Where(char.IsLetterOrDigit).ToArray());
        }

        public static bool IsCpf(this string cpf)
        {
            return ValidationHelper.IsCpf(cpf);
        }

        public static bool IsCnpj(string cnpj)
        {
            return ValidationHelper.IsCnpj(cnpj);
        }

        public static bool IsEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            var texto = email.Trim();
            return MailAddress.TryCreate(texto, out var endereco) && endereco.Address == texto;
        }

        public static string GetFirstName(string nome)
        {
            var partes = Palavras(nome);
            // A null or blank name is returned as it came.
            return partes == null ? nome : partes.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>The last word of the name (the word itself for a one-word name).</summary>
        public static string GetLastName(string nome)
        {
            var partes = Palavras(nome);
            return partes == null ? nome : partes.LastOrDefault() ?? string.Empty;
        }

        /// <summary>Every word after the first one ("Maria da Silva" gives "da Silva"); empty for a one-word name.</summary>
        public static string GetAllLastName(string nome)
        {
            var partes = Palavras(nome);
            return partes == null ? nome : string.Join(" ", partes.Skip(1));
        }

        /// <summary>The text from position inicio, cut to at most tamanho characters, with "..." when something was cut at the end.</summary>
        public static string ReduzirTamanhoTexto(this string texto, int tamanho, int inicio = 0)
        {
            if (texto == null)
            {
                return null;
            }

            // An inicio past the end gives "" instead of throwing; a negative inicio throws. With
            // tamanho 5, "abcdefgh" gives "abcde...", 8 characters in all. Blanks before the cut
            // are trimmed: "abc de" with 4 gives "abc...".
            var parte = texto.Substring(Math.Min(inicio, texto.Length));
            return parte.Length <= tamanho ? parte : parte.Substring(0, tamanho).TrimEnd() + "...";
        }

        /// <summary>Every non-ASCII character written as an HTML numeric entity ("ã" gives "&amp;#227;"), for files served without a charset.</summary>
        public static string ReplaceAlphabetsSpecial(string texto)
        {
            if (texto == null)
            {
                return null;
            }

            var resultado = new StringBuilder(texto.Length);
            // Runes, not chars, so an emoji becomes one entity with its full code point rather
            // than two surrogate halves.
            foreach (var rune in texto.EnumerateRunes())
            {
                if (rune.IsAscii)
                {
                    resultado.Append((char)rune.Value);
                }
                else
                {
                    resultado.Append("&#").Append(rune.Value).Append(';');
                }
            }

            return resultado.ToString();
        }

        /// <summary>A file name without its last extension ("pasta/arquivo.html" gives "pasta/arquivo").</summary>
        public static string RemoveExtension(this string arquivo)
        {
            if (arquivo == null)
            {
                return null;
            }

            var ponto = arquivo.LastIndexOf('.');
            var barra = arquivo.LastIndexOfAny(new[] { '/', '\\' });
            // A dot only counts after the last slash: "pasta.v2/arquivo" stays as it is, and
            // ".htaccess" gives "".
            return ponto > barra ? arquivo.Substring(0, ponto) : arquivo;
        }

        /// <summary>HTML/CSS with its line breaks and repeated blanks collapsed and the blanks between tags removed.</summary>
        public static string MinifyStyle(string html)
        {
            if (html == null)
            {
                return null;
            }

            // Runs of whitespace become single blanks first, then the blanks between tags go.
            // Blanks inside text content are collapsed too.
            var resultado = Regex.Replace(html, @"\s+", " ");
            resultado = Regex.Replace(resultado, @">\s+<", "><");
            return resultado.Trim();
        }

        /// <summary>The localized template filled with the values ({0}, {1}, ...).</summary>
        public static string ToConcat(this string texto, params object[] valores)
        {
            // Throws FormatException when the template refers to more values than were given.
            return string.Format(texto, valores);
        }

        /// <summary>A phone split into area code and number: one pair { DDD, número }; the Brazilian country code 55 is dropped.</summary>
        public static Dictionary<string, string> GetPhone(string telefone)
        {
            var resultado = new Dictionary<string, string>();
            // Only ASCII digits are kept: "+55 (11) 98765-4321" gives "5511987654321".
            var digitos = new string((telefone ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
            if (digitos.Length == 0)
            {
                return resultado;
            }

            // 55 is dropped only with more than 11 digits, because an 11-digit local number can
            // itself start with area code 55. So "5511987654321" (13 digits) gives "11987654321".
            if (digitos.Length > 11 && digitos.StartsWith("55"))
            {
                digitos = digitos.Substring(2);
            }

            // With 10 or 11 digits, the first two are the area code: { "11", "987654321" }.
            // Shorter numbers go under an empty key.
            if (digitos.Length >= 10)
            {
                resultado.Add(digitos.Substring(0, 2), digitos.Substring(2));
            }
            else
            {
                resultado.Add(string.Empty, digitos);
            }

            return resultado;
        }

        /// <summary>The link with the product's UTM parameters added to its query.</summary>
        public static string LinkWithUtm(this string link)
        {
            if (string.IsNullOrWhiteSpace(link))
            {
                return link;
            }

            return link + (link.Contains('?') ? "&" : "?") + ParametrosUtm;
        }

        /// <summary>A random password of the given length (letters and digits, no look-alikes).</summary>
        public static string CreatePassword(int tamanho)
        {
            // Cryptographically random and uniform over the 56 characters.
            return RandomNumberGenerator.GetString(CaracteresSenha, tamanho);
        }

        /// <summary>A coupon code for a redemption (see GerarCupomHelper.GerarPor).</summary>
        public static string GenerateCoupon(string documento)
        {
            return GerarCupomHelper.GerarPor(documento);
        }

        private static string[] Palavras(string nome)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops the runs of
            // blanks.
            return string.IsNullOrWhiteSpace(nome) ? null : nome.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion

        #region Criptografia e codificação

        /// <summary>
        /// AES-256 (CBC) of the text with the secret in the environment variable crypto_key_one, as Base64. Deterministic:
        /// the same text gives the same result, so stored passwords and keys can be compared encrypted.
        /// </summary>
        public static string EncryptOne(this string texto)
        {
            return Criptografar(texto, VariavelChaveUm);
        }

        public static string DecryptOne(this string textoCriptografado)
        {
            return Descriptografar(textoCriptografado, VariavelChaveUm);
        }

        /// <summary>The attendants' passwords are stored with EncryptOne.</summary>
        public static string DecryptPassword(this string senhaCriptografada)
        {
            return DecryptOne(senhaCriptografada);
        }

        /// <summary>Like EncryptOne, with the secret in crypto_key_two (the finance integration keys).</summary>
        public static string EncryptTwo(string texto)
        {
            return Criptografar(texto, VariavelChaveDois);
        }

        public static string ToBase64(this string texto)
        {
            return texto == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));
        }

        public static string Base64ToString(this string base64)
        {
            // FromBase64String throws FormatException on input that is not valid Base64.
            return base64 == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>The MD5 of the text's UTF-8 bytes, as lowercase hex (32 characters).</summary>
        public static string GetMd5Hash(this string texto)
        {
            return texto == null ? null : Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(texto))).ToLowerInvariant();
        }

        /// <summary>The text's UTF-8 bytes, gzip-compressed (message bodies for the queue).</summary>
        public static byte[] Compress(string texto)
        {
            // With null text the result is the gzip of an empty text.
            using (var saida = new MemoryStream())
            {
                using (var gzip = new GZipStream(saida, CompressionLevel.Optimal))
                {
                    var bytes = Encoding.UTF8.GetBytes(texto ?? string.Empty);
                    gzip.Write(bytes, 0, bytes.Length);
                }

                // Read only after the GZipStream is disposed, because disposal writes the final
                // block and footer. Reading inside the inner using would give a truncated stream.
                return saida.ToArray();
            }
        }

        private static string Criptografar(string texto, string variavelChave)
        {
            if (texto == null)
            {
                return null;
            }

            using (var aes = CriarAes(variavelChave))
            {
                // The IV is fixed per secret, which makes the result deterministic. Changing the
                // secret, or how CriarAes derives from it, makes every stored value unreadable.
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(texto), aes.IV));
            }
        }

        private static string Descriptografar(string textoCriptografado, string variavelChave)
        {
            if (textoCriptografado == null)
            {
                return null;
            }

            using (var aes = CriarAes(variavelChave))
            {
                // Input that is not valid Base64 throws FormatException.
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(textoCriptografado), aes.IV));
            }
        }

        /// <summary>Key = SHA-256 of the secret; IV = the first 16 bytes of SHA-256 of "iv:" + secret (fixed per secret).</summary>
        private static Aes CriarAes(string variavelChave)
        {
            var segredo = RManager.GetEnvironmentVariable(variavelChave);
            // An empty variable counts as unset.
            if (string.IsNullOrEmpty(segredo))
            {
                segredo = ChavePadraoDesenvolvimento + variavelChave;
            }

            var aes = Aes.Create();
            // SHA-256 gives exactly the 32 bytes AES-256 needs, whatever the secret's length.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(segredo));
            // AES needs a 16-byte IV; the "iv:" prefix makes it differ from the start of the key.
            aes.IV = SHA256.HashData(Encoding.UTF8.GetBytes("iv:" + segredo)).Take(16).ToArray();
            return aes;
        }

        #endregion

        #region Nulos

        /// <summary>True for null, and for a text that is empty or only blanks.</summary>
        public static bool IsNull(this object obj)
        {
            // Only strings get the blank check: an empty collection or Guid.Empty is not null.
            return obj == null || (obj is string texto && string.IsNullOrWhiteSpace(texto));
        }

        public static bool IsNotNull(this object obj)
        {
            return !IsNull(obj);
        }

        public static bool IsDefault(this Guid id)
        {
            return id == Guid.Empty;
        }

        /// <summary>Throws an Exception with the message (or "Nenhum registro encontrado.") when obj IsNull.</summary>
        public static void IsNullWithException(this object obj, string message = null)
        {
            if (IsNull(obj))
            {
                throw new Exception(string.IsNullOrWhiteSpace(message) ? MensagemPadraoNulo : message);
            }
        }

        /// <summary>Throws with the localized message; without one, with the localized "no record found" text.</summary>
        public static void IsNullWithException(this object obj, IDictionary<string, string> localizers, string message)
        {
            // A given message always wins. The localized default is used only when the dictionary
            // has the key; otherwise the fixed default applies.
            if (string.IsNullOrWhiteSpace(message) && localizers != null && localizers.TryGetValue(ChaveLocalizadaNulo, out var localizada))
            {
                message = localizada;
            }

            IsNullWithException(obj, message);
        }

        public static void IsNullWithMessage(this object obj, string message)
        {
            IsNullWithException(obj, message);
        }

        #endregion

        #region Json

        public static string ObjectToJsonString(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string JsonToString(this object obj)
        {
            return ObjectToJsonString(obj);
        }

        public static T JsonToObject<T>(this string json)
        {
            // Returns default(T) for the text "null"; null input throws ArgumentNullException.
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T ConvertStringToObject<T>(string json)
        {
            return JsonToObject<T>(json);
        }

        #endregion

        #region Web

        /// <summary>The text served at the URL (an HTML template, a feed...); null when nothing is there (404).</summary>
        public static string GetHtmlByUrl(string url)
        {
            // Blocks on the async call. A 404 gives null; any other failure status throws
            // HttpRequestException.
            using (var resposta = Http.GetAsync(url).GetAwaiter().GetResult())
            {
                if (resposta.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    return null;
                }

                resposta.EnsureSuccessStatusCode();
                return resposta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }

        /// <summary>The image at the URL as a data URI: "data:&lt;content type&gt;;base64,&lt;bytes&gt;".</summary>
        public static string ImageToBase64(string url)
        {
            using (var resposta = Http.GetAsync(url).GetAwaiter().GetResult())
            {
                resposta.EnsureSuccessStatusCode();
                var bytes = resposta.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                // Without a Content-Type header, the generic octet-stream type is used.
                var tipo = resposta.Content.Headers.ContentType?.MediaType ?? "application/octet-stream";
                return $"data:{tipo};base64,{Convert.ToBase64String(bytes)}";
            }
        }

        /// <summary>An XML document (a product feed) read from a local file or a URL, deserialized with XmlSerializer.</summary>
        public static T ReadXml<T>(string origem)
        {
            // A local path wins over a URL. A URL that gives 404 leaves xml null, and StringReader
            // then throws.
            var xml = File.Exists(origem) ? File.ReadAllText(origem) : GetHtmlByUrl(origem);
            using (var leitor = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(leitor);
            }
        }

        #endregion

        #region Prêmios

        public static bool IsFixed(this Guid premioCategoriaId)
        {
            // Categories are matched against the fixed ids in Settings.
            return premioCategoriaId == Settings.PremioCategoriaIdFixo;
        }

        /// <summary>A percentage-discount prize.</summary>
        public static bool IsDiscount(this Guid premioCategoriaId)
        {
            return premioCategoriaId == Settings.PremioCategoriaIdPorcentagem;
        }

        /// <summary>
        /// Same as IsDiscount.
        /// </summary>
        public static bool Desconto(this Guid premioCategoriaId)
        {
            return IsDiscount(premioCategoriaId);
        }

        public static bool IsFreeShippingAward(this Guid premioCategoriaId)
        {
            return premioCategoriaId == Settings.PremioCategoriaIdFreteGratis;
        }

        /// <summary>A product prize, automatic (with a SKU) or manual.</summary>
        public static bool IsProductAward(this Guid premioCategoriaId)
        {
            // Either of two category ids counts as a product prize.
            return premioCategoriaId == Settings.PremioCategoriaIdProduto || premioCategoriaId == Settings.PremioCategoriaIdProdutoManual;
        }

        public static Guid AwardCashbackId()
        {
            return Settings.PremioCategoriaIdCashback;
        }

        /// <summary>The coupon kind of a prize category: "fixed", "discount", "free-shipping", or "other" (products and the rest).</summary>
        public static string TypeAwardByStr(this Guid premioCategoriaId)
        {
            // Checked in this order; a category that matches none of them is "other".
            if (IsFixed(premioCategoriaId))
            {
                return "fixed";
            }

            if (IsDiscount(premioCategoriaId))
            {
                return "discount";
            }

            return IsFreeShippingAward(premioCategoriaId) ? "free-shipping" : "other";
        }

        /// <summary>WBuy's coupon type of a prize category: 1 free shipping, 2 percentage, 3 fixed value, 4 none of these.</summary>
        public static int TypeAwardWBuy(this Guid premioCategoriaId)
        {
            // Product and cashback categories get 4.
            if (IsFreeShippingAward(premioCategoriaId))
            {
                return 1;
            }

            if (IsDiscount(premioCategoriaId))
            {
                return 2;
            }

            return IsFixed(premioCategoriaId) ? 3 : 4;
        }

        #endregion
    }
}
