/*
 * Builds a random CPF: nine digits drawn with RandomNumberGenerator.GetInt32(10), each 0 to 9,
 * followed by the two check digits that ValidationHelper.DigitosVerificadoresCpf computes for
 * them, giving eleven digits.
 */
using System.Security.Cryptography;
using System.Text;

namespace LordaVio.Shared.Packages.Common.Helpers
{
    public static class RandomizerHelper
    {
        /// <summary>A random CPF (digits only) whose check digits are valid.</summary>
        public static string RandomCpf()
        {
            var noveDigitos = new StringBuilder(9);
            for (var i = 0; i < 9; i++)
            {
                noveDigitos.Append(RandomNumberGenerator.GetInt32(10));
            }

            return noveDigitos + ValidationHelper.DigitosVerificadoresCpf(noveDigitos.ToString());
        }
    }
}
