/*
 * Maps an RSS 2.0 product feed for XmlSerializer. XmlDefaultModel is the rss root with its version
 * attribute, rssChannel is the channel header, and rssChannelItem is one product. Namespace ""
 * keeps the RSS elements unqualified, while the product fields go into the Google namespace from
 * XmlNamespaces.
 */
using System.Xml.Serialization;

namespace LordaVio.Shared.Packages.Common.Xml.Helpers
{
    /// <summary>Google Merchant product feed in RSS 2.0: rss/channel/item, with title, link and description as plain RSS elements and the product fields as g: elements.</summary>
    [XmlRoot("rss", Namespace = "")]
    public class XmlDefaultModel
    {
        /// <summary>
        /// Serialized as an attribute of rss; a null value omits it.
        /// </summary>
        [XmlAttribute("version")]
        public string version { get; set; }

        [XmlElement("channel", Namespace = "")]
        public rssChannel channel { get; set; }
    }

    public class rssChannel
    {
        [XmlElement("title", Namespace = "")]
        public string title { get; set; }

        [XmlElement("link", Namespace = "")]
        public string link { get; set; }

        [XmlElement("description", Namespace = "")]
        public string description { get; set; }

        /// <summary>
        /// XmlElement on the array writes each product as a sibling item element with no wrapping
        /// list element; a null array writes no items.
        /// </summary>
        [XmlElement("item", Namespace = "")]
        public rssChannelItem[] item { get; set; }
    }

    public class rssChannelItem
    {
        /// <summary>
        /// id and every field from image_link on are Google-qualified, while title, description and
        /// link stay plain RSS, unlike in XmlTwoModel.
        /// </summary>
        [XmlElement("id", Namespace = XmlNamespaces.Google)]
        public string id { get; set; }

        [XmlElement("title", Namespace = "")]
        public string title { get; set; }

        [XmlElement("description", Namespace = "")]
        public string description { get; set; }

        [XmlElement("link", Namespace = "")]
        public string link { get; set; }

        [XmlElement("image_link", Namespace = XmlNamespaces.Google)]
        public string image_link { get; set; }

        [XmlElement("availability", Namespace = XmlNamespaces.Google)]
        public string availability { get; set; }

        [XmlElement("price", Namespace = XmlNamespaces.Google)]
        public string price { get; set; }

        [XmlElement("condition", Namespace = XmlNamespaces.Google)]
        public string condition { get; set; }

        [XmlElement("identifier_exists", Namespace = XmlNamespaces.Google)]
        public string identifier_exists { get; set; }

        [XmlElement("item_group_id", Namespace = XmlNamespaces.Google)]
        public string item_group_id { get; set; }
    }
}
