// Shared by the stand-ins: a CPF/CNPJ or phone number reduced to its digits, as the outside services keep them.
using System.Linq;

namespace LordaVio.Shared.Data
{
    internal static class Documento
    {
        public static string Digitos(string valor)
        {
            return valor == null ? null : new string(valor.Where(char.IsDigit).ToArray());
        }
    }
}
