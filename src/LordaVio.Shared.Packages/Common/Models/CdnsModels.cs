namespace LordaVio.Shared.Packages.Common.Models
{
    /// <summary>A file to publish on the CDN: its folder (Path), name, extension and content (text or base64).</summary>
    public class CdnsModels
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Content { get; set; }
    }
}
