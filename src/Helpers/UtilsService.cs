/*
 * Extension helpers that turn Npgsql PostgresException errors into localized exceptions, tell
 * whether a user is internal from the e-mail domain, and map a points-engine record's status,
 * type, sale origin and currency to display labels. Every method takes its text from the localizer
 * dictionary passed in, and indexing a key the dictionary lacks throws KeyNotFoundException.
 * Unknown status, type and sale-origin values fall back to the textoutros label, while a few cases
 * return fixed text that ignores the language. The currency mapping ignores its input and always
 * returns the lbpontos label.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using Npgsql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Helpers
{
    public static class UtilsService
    {
        /// <summary>
        /// Builds "code: message", looking the message up by the lower-cased SQLSTATE and falling
        /// back to errodefault when no entry exists.
        /// </summary>
        public static string ToMessage(this PostgresException exception, IDictionary<string, string> _localizers)
        {
            // Lower-casing lets codes that contain letters match the dictionary keys, so SqlState
            // 42P01 is looked up as 42p01.
            var sqlState = exception.SqlState.ToLower();
            // The ContainsKey guard means an unknown code never throws here; only errodefault must
            // exist. For a code with no entry the result is the code, a colon and the errodefault
            // text.
            if (!_localizers.ContainsKey(sqlState)) return $"{sqlState}: {_localizers["errodefault"]}";
            return $"{sqlState}: {_localizers[sqlState]}";
        }

        /// <summary>
        /// Searches the message text, not SqlState, for 23505 (PostgreSQL's unique-violation code)
        /// and returns the jacadastrado message in that case; any other error gets the ToMessage
        /// text. The new exception is returned, not thrown, and the original is not attached as its
        /// inner exception.
        /// </summary>
        public static Exception ToException(this PostgresException exception, IDictionary<string, string> _localizers)
        {
            if (!exception.Message.Contains("23505")) return new Exception(exception.ToMessage(_localizers));
            return new Exception(_localizers["jacadastrado"]);
        }

        /// <summary>
        /// Copies only the message into a new plain Exception, so the original type, stack trace
        /// and inner exception are dropped.
        /// </summary>
        public static Exception ToException(this Exception exception)
        {
            return new Exception(exception.Message);
        }

        public static bool UsuarioInterno(this string usuario, IDictionary<string, string> _localizers)
        {
            Util.IsNullWithMessage(usuario, _localizers["usuarionaoencontrado"]);
            var dominio = usuario?.Split('@')?[1];
            // Removes surrounding whitespace, so "ana@ lordavio.com " still matches.
            dominio = dominio?.Trim().TrimEnd().TrimStart();
            Util.IsNullWithMessage(dominio, _localizers["usuarionaoencontrado"]);
            // Only an exact match counts, so a subdomain such as mail.lordavio.com returns false.
            return dominio.Equals("lordavio.com", StringComparison.OrdinalIgnoreCase) || dominio.Equals("lordavio.com.br", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps the five listed StatusPontuacao values to localized labels; any other value gives
        /// textoutros.
        /// </summary>
        public static string ObterStatus(this MotorDePontoPostgreSql item, IDictionary<string, string> _localizers)
        {
            switch (item.Status)
            {
                case Packages.Common.Enums.SettingsEnum.StatusPontuacao.Debito:
                    return _localizers["textdebito"];
                case Packages.Common.Enums.SettingsEnum.StatusPontuacao.Credito:
                    return _localizers["textcredito"];
                case Packages.Common.Enums.SettingsEnum.StatusPontuacao.Estornado:
                    return _localizers["textestornado"];
                case Packages.Common.Enums.SettingsEnum.StatusPontuacao.Unificado:
                    return _localizers["textunificado"];
                case Packages.Common.Enums.SettingsEnum.StatusPontuacao.Porcentagem:
                    return _localizers["textporcentagem"];
                default:
                    return _localizers["textoutros"];
            }
        }

        /// <summary>
        /// Maps the points-entry type to a label. Most labels come from the localizer, but
        /// Pesquisa, Facebook, Instagram, Newsletter and WhatsApp return fixed text whatever the
        /// language. Any type not listed returns textoutros.
        /// </summary>
        public static string ObterTipo(this MotorDePontoPostgreSql item, IDictionary<string, string> _localizers)
        {
            switch (item.Tipo)
            {
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Cadastro:
                    return _localizers["textcadastro"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Aniversario:
                    return _localizers["lbaniversario"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Indicacao:
                    return _localizers["textindicacao"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Compra:
                    return _localizers["lbcompra"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Pesquisa:
                    return "NPS survey";
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Foto:
                    return _localizers["texfoto"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Video:
                    return _localizers["textvideo"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Depoimento:
                    return _localizers["textdepoimento"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Cupom:
                    return _localizers["textcupom"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Facebook:
                    return "Facebook";
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Instagram:
                    return "Instagram";
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Newsletter:
                    return "Newsletter";
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.TipoPagamento:
                    return _localizers["texttipodepagamento"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.ProdutoEspecifico:
                    return _localizers["textprodutoespecifico"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Nivel:
                    return _localizers["textnivel"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Carrinho:
                    return _localizers["textcarrinhoabandonado"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.AniversarioCadastro:
                    return _localizers["textaniversariocadastro"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Resgate:
                    return _localizers["textresgate"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Estorno:
                    return _localizers["estorno"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.Visita:
                    return _localizers["textvisita"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailAniversarioAnual:
                    return _localizers["tipoemailaniversarioanual"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.WhatsApp:
                    return "WhatsApp";
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailCarnaval:
                    return _localizers["tipoemailcarnaval"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDoConsumidor:
                    return _localizers["tipoemaildiadoconsumidor"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaMulher:
                    return _localizers["tipoemaildiaintercionaldamulher"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaOrgulhoNerd:
                    return _localizers["tipoemaildiadooorgulhonerd"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailPascoa:
                    return _localizers["tipoemailpascoa"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDoFreteGratis:
                    return _localizers["tipoemaildiadofretegratis"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDasMaes:
                    return _localizers["tipoemaildiadasmaes"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDosNamorados:
                    return _localizers["tipoemaildiadosnamorados"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDosPais:
                    return _localizers["textdiadospais"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDoCliente:
                    return _localizers["tipoemaildiadocliente"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDasCriancas:
                    return _localizers["tipoemaildiadascriancas"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDosSolteiros:
                    return _localizers["tipoemaildiadossolteiros"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailBlackFriday:
                    return _localizers["tipoemailblackfriday"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailCyberMonday:
                    return _localizers["tipoemailcybermonday"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailFelizAniversario:
                    return _localizers["tipoemailfelizaniversario"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailFelizAnoNovo:
                    return _localizers["tipoemailfelizanonovo"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailSetembroAmarelo:
                    return _localizers["lbsetembroamarelo"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailOutubroRosa:
                    return _localizers["lboutubrorosa"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailNovembroAzul:
                    return _localizers["lbnovembroazul"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailConscienciaNegra:
                    return _localizers["lbconsciencianegra"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.EmailDiaDosSoltados:
                    return _localizers["tipoemaildiadosoltado"];
                case Packages.Common.Enums.SettingsEnum.TipoPontucacao.QuemIndicou:
                    return _localizers["textquemindicou"];
                default:
                    return _localizers["textoutros"];
            }
        }

        /// <summary>
        /// Maps the sale origin to a label. Manual shares the localized textoutros label with
        /// unknown values, while each app origin returns a fixed, non-localized name such as
        /// Administrator, Tablet or PDV.
        /// </summary>
        public static string ObterLocalVenda(this MotorDePontoPostgreSql item, IDictionary<string, string> _localizers)
        {
            switch (item.LocalVenda)
            {
                case Packages.Common.Enums.SettingsEnum.LocalVenda.Manual:
                    return _localizers["textoutros"];
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsAdmZenreRix:
                    return "Administrator";
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsAdmZenreRixTablet:
                    return "Tablet";
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsAdmZenreRixCelular:
                    return "Cell phone";
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsServices:
                    return "E-commerce / API";
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsServicesERP:
                    return "ERP";
                case Packages.Common.Enums.SettingsEnum.LocalVenda.AppsVue:
                    return "PDV";

                default:
                    return _localizers["textoutros"];
            }
        }

        /// <summary>
        /// Returns lbpontos for every TipoMoeda value, because the switch has only a default
        /// branch.
        /// </summary>
        public static string ObterTipoMoeda(this MotorDePontoPostgreSql item, IDictionary<string, string> _localizers)
        {
            switch (item.TipoMoeda)
            {
                default:
                    return _localizers["lbpontos"];
            }
        }
    }
}
