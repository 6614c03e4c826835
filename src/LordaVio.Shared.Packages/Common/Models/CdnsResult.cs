namespace LordaVio.Shared.Packages.Common.Models
{
    /// <summary>Where a published CDN file can be read.</summary>
    public class CdnsResult
    {
        public string Https { get; set; }
    }
}
