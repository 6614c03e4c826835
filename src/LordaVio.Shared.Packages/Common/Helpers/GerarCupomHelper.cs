using System.Linq;
using System.Security.Cryptography;

namespace LordaVio.Shared.Packages.Common.Helpers
{
    public static class GerarCupomHelper
    {
        private const int TamanhoPrefixo = 4;
        private const int TamanhoAleatorio = 8;
        private const string Alfabeto = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// A coupon code: the first letters and digits of the prefix (up to 4, upper case) followed by 8 random
        /// characters from an alphabet without look-alikes (no 0/O, 1/I).
        /// </summary>
        public static string GerarPor(string prefixo)
        {
            var inicio = new string((prefixo ?? string.Empty).Where(char.IsAsciiLetterOrDigit).Take(TamanhoPrefixo).ToArray()).ToUpperInvariant();
            return inicio + RandomNumberGenerator.GetString(Alfabeto, TamanhoAleatorio);
        }
    }
}
