/*
 * Reads the Baixa flag of LancamentoNiboSqlite and LancamentoNiboPostgreSql entries, where null
 * counts as neither settled nor settleable, and turns currency text into decimals.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.Sqlite;
using System.Globalization;

namespace LordaVio.Shared.Domain.Validations
{
    public static class LancamentoNiboSqliteValidation
    {
        public static bool Baixado(this LancamentoNiboSqlite obj)
            => obj != null && obj.Baixa == 1;

        public static bool Baixar(this LancamentoNiboSqlite obj)
            => obj != null && obj.Baixa != 1;

        /// <summary>
        /// These two overloads are not extension methods, so PostgreSql entries call
        /// LancamentoNiboSqliteValidation.Baixado(x) directly.
        /// </summary>
        public static bool Baixado(LancamentoNiboPostgreSql obj)
            => obj != null && obj.Baixa == 1;

        public static bool Baixar(LancamentoNiboPostgreSql obj)
            => obj != null && obj.Baixa != 1;

        public static decimal ConverterParaDecimal(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor))
                return decimal.Zero;

            var numero = valor.Replace("R$", string.Empty).Replace("BRL", string.Empty).Trim();

            // A comma marks the decimal part and dots mark thousands: "R$ 1.234,56" becomes
            // 1234.56, but "1.234" without a comma parses as 1.234.
            if (numero.Contains(","))
                return decimal.Parse(numero.Replace(".", string.Empty).Replace(",", "."), CultureInfo.InvariantCulture);

            return decimal.Parse(numero, CultureInfo.InvariantCulture);
        }
    }
}
