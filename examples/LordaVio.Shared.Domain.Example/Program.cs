/*
 * Writes a three-item Google Shopping RSS feed to a temporary file and builds an integration
 * record that points at it. It also builds a rules record with a 5 percent conversion, both for
 * one freshly made shop id. It then hands both records, with an empty prize list and three feed
 * readers, to XmlService.LerXml and prints each prize it returns. Every value the readers see
 * comes from the feed text and these two records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LordaVio.Shared.Domain.Application.Xml;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Example
{
    /// <summary>
    /// A catalogue import as a caller runs it: the shop's integration names its product feed (Google Shopping RSS)
    /// and the products to offer; the shop's rules give the conversion percent; the feed readers turn the feed's
    /// products into prizes worth points.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The file name is fixed, so each run replaces the previous feed in the temp folder
            // (WriteAllText overwrites).
            var feed = Path.Combine(Path.GetTempPath(), "lordavio-example-feed.xml");
            // The g: prefix is bound to the Google namespace, which holds the id, image,
            // availability and price fields. Prices are written as "amount BRL", and the third
            // item is marked out of stock.
            File.WriteAllText(feed, @"<?xml version=""1.0"" encoding=""utf-8""?>
<rss version=""2.0"" xmlns:g=""http://base.google.com/ns/1.0"">
  <channel>
    <title>Loja Exemplo</title>
    <link>https://loja.example</link>
    <description>Produtos da Loja Exemplo</description>
    <item>
      <g:id>CAM-01</g:id>
      <title>Camiseta Azul</title>
      <description>Camiseta de algodão</description>
      <link>https://loja.example/camiseta-azul</link>
      <g:image_link>https://loja.example/img/camiseta-azul.jpg</g:image_link>
      <g:availability>in stock</g:availability>
      <g:price>59.90 BRL</g:price>
    </item>
    <item>
      <g:id>CAN-02</g:id>
      <title>Caneca Preta</title>
      <description>Caneca de porcelana</description>
      <link>https://loja.example/caneca-preta</link>
      <g:image_link>https://loja.example/img/caneca-preta.jpg</g:image_link>
      <g:availability>in stock</g:availability>
      <g:price>34.50 BRL</g:price>
    </item>
    <item>
      <g:id>BON-03</g:id>
      <title>Boné</title>
      <description>Boné esgotado</description>
      <link>https://loja.example/bone</link>
      <g:image_link>https://loja.example/img/bone.jpg</g:image_link>
      <g:availability>out of stock</g:availability>
      <g:price>45.00 BRL</g:price>
    </item>
  </channel>
</rss>");

            // A new id on every run, set as MembroPaiId on both records so the integration and the
            // rules belong to the same shop.
            var storeId = Guid.NewGuid();
            // ProdutoACadastrar lists the same three g:id values as the feed, comma-separated with
            // spaces.
            var integracao = new IntegracaoPostgreSql
            {
                MembroPaiId = storeId,
                GrupoParceiroId = Settings.GrupoParceiroTrayId,
                XmlProduto = feed,
                ProdutoACadastrar = "CAM-01, CAN-02, BON-03"
            };
            // PorcentagemDeConversao is the only rule set here. Every other loyalty rule keeps its
            // default value.
            var regras = new RegrasPostgreSql
            {
                MembroPaiId = storeId,
                Regras = new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 5 }
            };

            var xmlService = new XmlService(new IXmlFullService[] { new XmlFullService(), new XmlOneService(), new XmlTwoService() });
            // The partner group is passed twice: inside the integration and again as its own
            // argument, with the same Tray id.
            var premios = xmlService.LerXml(integracao, regras, new List<PremioViewModel>(), integracao.GrupoParceiroId);

            Console.WriteLine($"{premios.Count} prizes from the feed of shop {storeId}:");
            // Name is left-aligned in 15 characters and Price in 10, and longer values are not
            // cut. For example, "Camiseta Azul" (13 characters) gets two spaces of padding.
            foreach (var premio in premios)
                Console.WriteLine($"  {premio.ProductCode}  {premio.Name,-15} R$ {premio.Price,-10} {premio.Point} points");
        }
    }
}
