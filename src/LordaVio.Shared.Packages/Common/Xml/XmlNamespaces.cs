namespace LordaVio.Shared.Packages.Common.Xml
{
    /// <summary>The XML namespaces of the product feeds (Google Merchant RSS 2.0 and Atom 1.0).</summary>
    internal static class XmlNamespaces
    {
        public const string Google = "http://base.google.com/ns/1.0";
        public const string Atom = "http://www.w3.org/2005/Atom";
    }
}
