/*
 * Validates CPF and CNPJ numbers in three steps: Digitos reduces the input to bare digits, the
 * length and repeated-digit checks run, and then DigitoVerificador recomputes each check digit
 * from the weight tables. The recomputed digits must equal the document's last two.
 * DigitosVerificadoresCpf is shared with RandomizerHelper, so generated and validated CPFs follow
 * one rule.
 */
using System.Linq;

namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>Checks Brazilian documents by their check digits (CPF: 11 digits, CNPJ: 14 digits).</summary>
    public static class ValidationHelper
    {
        private static readonly int[] PesosCpf = { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
        private static readonly int[] PesosCnpj = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

        public static bool IsCpf(string cpf)
        {
            var digitos = Digitos(cpf);
            // A document made of one repeated digit passes the arithmetic (11111111111 yields
            // check digits 11), so it is rejected here.
            if (digitos.Length != 11 || digitos.Distinct().Count() == 1)
            {
                return false;
            }

            return digitos.EndsWith(DigitosVerificadoresCpf(digitos.Substring(0, 9)));
        }

        public static bool IsCnpj(string cnpj)
        {
            var digitos = Digitos(cnpj);
            if (digitos.Length != 14 || digitos.Distinct().Count() == 1)
            {
                return false;
            }

            var primeiro = DigitoVerificador(digitos.Substring(0, 12), PesosCnpj.Skip(1).ToArray());
            var segundo = DigitoVerificador(digitos.Substring(0, 12) + primeiro, PesosCnpj);
            return digitos.EndsWith($"{primeiro}{segundo}");
        }

        /// <summary>The two check digits of a CPF's first nine digits.</summary>
        internal static string DigitosVerificadoresCpf(string noveDigitos)
        {
            // The first digit weighs nine digits by 10 down to 2, and the second weighs ten digits
            // by 11 down to 2. For 111444777 the sums are 162 and 204, giving 3 and 5, so the CPF
            // is 11144477735.
            var primeiro = DigitoVerificador(noveDigitos, PesosCpf.Skip(1).ToArray());
            var segundo = DigitoVerificador(noveDigitos + primeiro, PesosCpf);
            return $"{primeiro}{segundo}";
        }

        private static int DigitoVerificador(string digitos, int[] pesos)
        {
            var soma = 0;
            for (var i = 0; i < pesos.Length; i++)
            {
                soma += (digitos[i] - '0') * pesos[i];
            }

            var resto = soma % 11;
            // Remainders 0 and 1 would give 11 or 10, which are not single digits, so they map to
            // 0.
            return resto < 2 ? 0 : 11 - resto;
        }

        /// <summary>The document without its punctuation, or empty when what is left is not only digits.</summary>
        private static string Digitos(string documento)
        {
            var semPontuacao = Util.ToReplaceCpfCnpj(documento) ?? string.Empty;
            return semPontuacao.All(char.IsAsciiDigit) ? semPontuacao : string.Empty;
        }
    }
}
