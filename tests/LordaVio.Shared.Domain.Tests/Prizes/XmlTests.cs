/*
 * Feeds product catalogs written in several feed layouts through the feed reader and checks which
 * products become prizes and how their fields are filled. Each test writes a file with
 * Feeds.Escrever, reads it through Ler with this shop's rules, and asserts on the returned
 * PremioViewModel list. The partner group id passed to Ler decides how product codes are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class XmlTests
    {
        /// <summary>
        /// New shop id for each test instance; every prize read must carry it as StoreId.
        /// </summary>
        private readonly Guid _loja = Guid.NewGuid();

        /// <summary>
        /// The asserted point values come from this 1.5 conversion percentage together with the
        /// catalog prices.
        /// </summary>
        private static RegrasPostgreSql Regras() => new RegrasPostgreSql { Regras = new RegrasFidelidadePostgreSql { PorcentagemDeConversao = 1.5m } };

        /// <summary>
        /// The integration is marked Presente and the reader starts from an empty list of existing
        /// prizes, so every product read comes back as a new prize.
        /// </summary>
        private List<PremioViewModel> Ler(string arquivo, Guid grupoParceiro) => Feeds.Leitor().LerXml(
            new IntegracaoPostgreSql { MembroPaiId = _loja, XmlProduto = arquivo, ProdutoACadastrar = Feeds.ProdutosACadastrar, Presente = true },
            Regras(), new List<PremioViewModel>(), grupoParceiro);

        /// <summary>
        /// The Atom layout gives SKUs with a "SKU-" prefix, while both RSS layouts keep the bare
        /// code.
        /// </summary>
        [Theory]
        [InlineData(Feeds.Rss, "")]
        [InlineData(Feeds.RssGoogle, "")]
        [InlineData(Feeds.Atom, "SKU-")]
        public void EachFeedLayoutYieldsTheListedInStockProductsPricedInPoints(string layout, string prefixoSku)
        {
            var premios = Ler(Feeds.Escrever(layout, Feeds.Catalogo), Guid.NewGuid());

            // Assert.Equal on sequences also checks that prizes keep the catalog's order.
            Assert.Equal(new[] { "Camiseta Básica", "Calça Jeans" }, premios.Select(x => x.Name));
            Assert.Equal(premios.Select(x => x.Name + " da Loja Teste"), premios.Select(x => x.Description));
            Assert.Equal(new[] { "CAM-001", "CAL-002" }, premios.Select(x => x.ProductCode));
            Assert.Equal(new[] { prefixoSku + "CAM-001", prefixoSku + "CAL-002" }, premios.Select(x => x.Sku));
            Assert.Equal(new[] { 3327m, 8000m }, premios.Select(x => x.Point));
            // The second product has no image, so it gets Settings.SemImagem.
            Assert.Equal(new[] { "https://loja.test/img/camiseta.jpg", Settings.SemImagem }, premios.Select(x => x.UrlImage));
            // Imported prizes are active external gifts, hidden, in the "others" prize category.
            Assert.All(premios, x => Assert.True(x.Active && x.Gift && x.ExternalProduct && !x.Visible && x.StoreId == _loja && x.CategoryAwardId == Settings.PremioCategoriaIdOutros));
        }

        [Theory]
        [InlineData(true, "CAM")]
        [InlineData(false, "CAM-001")]
        public void DoocaAndNuvemshopProductsAreKnownByTheirGroupId(bool dooca, string codigo)
        {
            // With the Dooca group id the code comes back as "CAM", while with the Tray group id
            // it is the full "CAM-001".
            var premios = Ler(Feeds.Escrever(Feeds.Rss, Feeds.Catalogo[0]), dooca ? Settings.GrupoParceiroDoocaId : Settings.GrupoParceiroTrayId);

            Assert.Equal(codigo, Assert.Single(premios).ProductCode);
        }

        [Theory]
        [InlineData(Feeds.Atom, 1)]
        [InlineData(Feeds.Rss, 0)]
        public void OnlyTheAtomLayoutTakesThePortugueseAvailability(string layout, int importados)
        {
            // The record `with` copy changes only the availability to Portuguese wording. Atom
            // imports it (1 prize) and RSS drops it (0).
            var produto = Feeds.Catalogo[0] with { Disponibilidade = "disponível" };

            Assert.Equal(importados, Ler(Feeds.Escrever(layout, produto), Guid.NewGuid()).Count);
        }

        [Fact]
        public void AFileInNoFeedLayoutYieldsNoPrize()
        {
            // The feed is written only to get a file path. The next line overwrites it with HTML,
            // so no feed layout matches.
            var arquivo = Feeds.Escrever(Feeds.Rss, Feeds.Catalogo);
            File.WriteAllText(arquivo, "<html><body>Produtos</body></html>");

            Assert.Empty(Ler(arquivo, Guid.NewGuid()));
        }
    }
}
