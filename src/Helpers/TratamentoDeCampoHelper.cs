/*
 * Extension method on string that tests a select value for null, empty or whitespace.
 */
namespace LordaVio.Shared.Domain.Helpers
{
    public static class TratamentoDeCampoHelper
    {
        public static void ValidarSelect(this string value)
        {
            if (string.IsNullOrWhiteSpace(value)) value = "*";
        }
    }
}
