/*
 * Writes small product feeds in the Google Shopping vocabulary to uniquely named temp files, for
 * tests that drive the XML import. Escrever picks one of three layouts and renders the given
 * products, with text escaped for XML, and Leitor supplies the service that reads them back.
 * Catalogo mixes products with and without an image or group and one out of stock, so readers meet
 * each case.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using LordaVio.Shared.Domain.Application.Xml;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    /// <summary>Google Shopping product feeds written to a temp file, in the three layouts shops publish.</summary>
    internal static class Feeds
    {
        public const string Rss = "rss";          // RSS 2.0, title/description/link as plain RSS elements
        public const string RssGoogle = "rss-g";  // RSS 2.0, every field as a g: element
        public const string Atom = "atom";        // Atom 1.0, g:sku apart from g:id, sale price

        /// <summary>
        /// Image and group are optional; a missing image drops its element, and a missing group
        /// falls back to the product id.
        /// </summary>
        public record Produto(string Id, string Titulo, string Disponibilidade, string Preco, string Imagem = null, string Grupo = null);

        public static readonly Produto[] Catalogo =
        {
            new Produto("CAM-001", "Camiseta Básica", "in stock", "49.90 BRL", "https://loja.test/img/camiseta.jpg", "CAM"),
            new Produto("CAL-002", "Calça Jeans", "in stock", "120.00 BRL"),
            new Produto("TEN-003", "Tênis Corrida", "out of stock", "299.90 BRL", "https://loja.test/img/tenis.jpg"),
            new Produto("BON-004", "Boné", "in stock", "30.00 BRL", "https://loja.test/img/bone.jpg")
        };

        /// <summary>The ids a shop lists to import, as typed in its settings (not the cap BON-004).</summary>
        public const string ProdutosACadastrar = "CAM-001, CAL-002,\nTEN-003";

        /// <summary>The XML service as the container builds it, over every layout reader.</summary>
        public static XmlService Leitor() => new XmlService(new IXmlFullService[] { new XmlFullService(), new XmlOneService(), new XmlTwoService() });

        /// <summary>
        /// Any layout other than the two named ones falls through to plain RSS. Each call writes a
        /// new file under the test root, creating the folder first, and returns its path to the
        /// caller.
        /// </summary>
        public static string Escrever(string layout, params Produto[] produtos)
        {
            var conteudo = layout == Atom ? AtomXml(produtos) : RssXml(produtos, layout == RssGoogle ? "g:" : "");
            var arquivo = Path.Combine(TestEnvironment.Root, "feeds", Guid.NewGuid().ToString("N") + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            File.WriteAllText(arquivo, conteudo);
            return arquivo;
        }

        /// <summary>
        /// Escapes the XML special characters so titles and ids can hold them without breaking the
        /// document.
        /// </summary>
        private static string E(string texto) => SecurityElement.Escape(texto);

        private static string Imagem(Produto p) => p.Imagem == null ? "" : $"<g:image_link>{E(p.Imagem)}</g:image_link>";

        /// <summary>
        /// The prefix is applied only to title, description and link; id, image, availability,
        /// price, condition and group are always written as g: elements.
        /// </summary>
        private static string RssXml(Produto[] produtos, string prefixo) =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<rss version=\"2.0\" xmlns:g=\"http://base.google.com/ns/1.0\">\n<channel>\n" +
            "<title>Loja Teste</title><link>https://loja.test</link><description>Produtos da Loja Teste</description>\n" +
            string.Concat(produtos.Select(p =>
                $"<item><g:id>{E(p.Id)}</g:id><{prefixo}title>{E(p.Titulo)}</{prefixo}title>" +
                $"<{prefixo}description>{E(p.Titulo)} da Loja Teste</{prefixo}description><{prefixo}link>https://loja.test/p/{E(p.Id)}</{prefixo}link>" +
                $"{Imagem(p)}<g:availability>{E(p.Disponibilidade)}</g:availability><g:price>{E(p.Preco)}</g:price>" +
                $"<g:condition>new</g:condition><g:item_group_id>{E(p.Grupo ?? p.Id)}</g:item_group_id></item>\n")) +
            "</channel>\n</rss>\n";

        private static string AtomXml(Produto[] produtos) =>
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<feed xmlns=\"http://www.w3.org/2005/Atom\" xmlns:g=\"http://base.google.com/ns/1.0\">\n" +
            "<title>Loja Teste</title><link rel=\"self\" href=\"https://loja.test/feed.xml\"/><updated>2024-05-01T10:00:00Z</updated>\n" +
            string.Concat(produtos.Select(p =>
                $"<entry><g:id>{E(p.Id)}</g:id><g:sku>SKU-{E(p.Id)}</g:sku><title>{E(p.Titulo)}</title>" +
                $"<summary>{E(p.Titulo)} da Loja Teste</summary><link href=\"https://loja.test/p/{E(p.Id)}\"/>{Imagem(p)}" +
                $"<g:availability>{E(p.Disponibilidade)}</g:availability><g:price>999.00 BRL</g:price><g:sale_price>{E(p.Preco)}</g:sale_price></entry>\n")) +
            "</feed>\n";
    }
}
