namespace LordaVio.Shared.Domain.Helpers
{
    public static class TratamentoDeCampoHelper
    {
        public static string ValidarSelect(this string value)
        {
            // Null, empty or whitespace-only input becomes "*"; any other value returns unchanged,
            // untrimmed.
            if (string.IsNullOrWhiteSpace(value)) value = "*";
            return value;
        }
    }
}
