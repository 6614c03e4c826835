using System.Xml.Serialization;
using LordaVio.Shared.Packages.Common.Xml.Helpers;

namespace LordaVio.Shared.Packages.Common.Models
{
    /// <summary>The same feed layout as XmlTwoModel (every item field a g: element), under the name the older services read it by.</summary>
    [XmlRoot("rss", Namespace = "")]
    public class XmlModel : XmlTwoModel
    {
    }
}
