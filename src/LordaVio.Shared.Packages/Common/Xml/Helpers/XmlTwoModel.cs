/*
 * Maps a second RSS 2.0 feed layout for XmlSerializer, with Channel and Item nested inside the
 * root class. The channel header stays unqualified like plain RSS. Every Item field, including
 * title, description and link, is written in the Google namespace. That is the one difference from
 * XmlDefaultModel, whose items keep those three fields plain.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LordaVio.Shared.Packages.Common.Xml.Helpers
{
    /// <summary>Google Merchant RSS 2.0 feed whose items write every field as a g: element, g:title, g:description and g:link included.</summary>
    [XmlRoot("rss", Namespace = "")]
    public class XmlTwoModel
    {
        [XmlAttribute("version")]
        public string version { get; set; }

        [XmlElement("channel", Namespace = "")]
        public Channel channel { get; set; }

        /// <summary>
        /// The nested types are referenced as XmlTwoModel.Channel and XmlTwoModel.Item; nesting
        /// does not change the element names.
        /// </summary>
        public class Channel
        {
            [XmlElement("title", Namespace = "")]
            public string title { get; set; }

            [XmlElement("link", Namespace = "")]
            public string link { get; set; }

            [XmlElement("description", Namespace = "")]
            public string description { get; set; }

            /// <summary>
            /// A List instead of an array; XmlElement flattens it into sibling item elements, and a
            /// null list writes none.
            /// </summary>
            [XmlElement("item", Namespace = "")]
            public List<Item> item { get; set; }
        }

        public class Item
        {
            [XmlElement("id", Namespace = XmlNamespaces.Google)]
            public string id { get; set; }

            /// <summary>
            /// Written as the Google title element, not the RSS one, so a consumer cannot read the
            /// two layouts the same way.
            /// </summary>
            [XmlElement("title", Namespace = XmlNamespaces.Google)]
            public string title { get; set; }

            [XmlElement("description", Namespace = XmlNamespaces.Google)]
            public string description { get; set; }

            [XmlElement("link", Namespace = XmlNamespaces.Google)]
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
}
