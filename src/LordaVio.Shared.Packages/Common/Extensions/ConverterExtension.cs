namespace LordaVio.Shared.Packages.Common.Extensions
{
    /// <summary>Conversion helpers; the points services only alias it (using Conv = ...ConverterExtension).</summary>
    public static class ConverterExtension
    {
    }
}
