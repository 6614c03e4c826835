/*
 * Maps an Atom 1.0 product feed for XmlSerializer. The feed root and each entry, with its title
 * and summary, are Atom elements, while id, sku, image_link, availability and both prices are
 * Google-qualified.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LordaVio.Shared.Packages.Common.Xml
{
    /// <summary>Google Merchant product feed in Atom 1.0: feed/entry, with title and summary from Atom and the product fields as g: elements.</summary>
    [XmlRoot("feed", Namespace = XmlNamespaces.Atom)]
    public class XmlOneModel
    {
        /// <summary>
        /// Entries are flattened into sibling entry elements directly under feed; there is no
        /// channel and no feed-level title.
        /// </summary>
        [XmlElement("entry", Namespace = XmlNamespaces.Atom)]
        public List<Entry> entry { get; set; }

        public class Entry
        {
            /// <summary>
            /// The Google id, not an Atom id element.
            /// </summary>
            [XmlElement("id", Namespace = XmlNamespaces.Google)]
            public string id { get; set; }

            [XmlElement("sku", Namespace = XmlNamespaces.Google)]
            public string sku { get; set; }

            [XmlElement("title", Namespace = XmlNamespaces.Atom)]
            public string title { get; set; }

            [XmlElement("summary", Namespace = XmlNamespaces.Atom)]
            public string summary { get; set; }

            [XmlElement("image_link", Namespace = XmlNamespaces.Google)]
            public string image_link { get; set; }

            [XmlElement("availability", Namespace = XmlNamespaces.Google)]
            public string availability { get; set; }

            [XmlElement("price", Namespace = XmlNamespaces.Google)]
            public string price { get; set; }

            /// <summary>
            /// Written only when set, because XmlSerializer omits null string elements.
            /// </summary>
            [XmlElement("sale_price", Namespace = XmlNamespaces.Google)]
            public string sale_price { get; set; }
        }
    }
}
