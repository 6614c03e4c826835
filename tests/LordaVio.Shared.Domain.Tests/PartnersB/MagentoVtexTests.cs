/*
 * Tests the Magento and Vtex partner services against shops registered in PartnerStore. Every Vtex
 * call starts from a configuration built by a helper and adjusted per call. That lets one test
 * read customers, dated orders, a single order, and product price and stock under the same
 * account. The promotion test pairs the Vtex service with a promotion service backed by a
 * repository mock. The mock keeps added promotions in a list and finds them by promotion id and
 * parent member id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Services;
using Moq;
using Xunit;
using Mg = LordaVio.Shared.Data.Partners.Ecommerce.Magento;
using Vt = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class MagentoVtexTests
    {
        /// <summary>
        /// A unique account name per instance keeps keys and records apart from those of other
        /// tests.
        /// </summary>
        private readonly string _conta = "loja" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Builds a configuration for this account with page 1. It lets the caller set one more
        /// field, such as a profile id, start date, order id or product id, before returning it.
        /// </summary>
        private ConfiguracaoModel Vtex(Action<ConfiguracaoModel> pedido = null)
        {
            var configuracao = new ConfiguracaoModel { AccountName = _conta, AppKey = "vtexappkey", AppToken = "token", Page = 1 };
            pedido?.Invoke(configuracao);
            return configuracao;
        }

        /// <summary>
        /// The Vtex service takes nine collaborators; only the prize service comes from Wiring, the
        /// rest are new Vtex clients.
        /// </summary>
        private static VtexParceiroService VtexService() => new VtexParceiroService(new Vt.ClienteService(), new Vt.PrecoService(), new Vt.EstoqueService(),
            new Vt.PedidoService(), Wiring.PremioService(), new Vt.LojaService(), new Vt.CupomService(), new Vt.ProdutoService(), new Vt.PromocaoService());

        [Fact]
        public void Magento_reads_the_orders_of_a_status_since_a_date()
        {
            var token = new Mg.Models.Token { Url = "https://" + _conta + ".test", ApiUser = "api", ApiKey = "key" };
            // The Magento key is the token's url, user and key joined by pipes.
            PartnerStore.RegisterShop("Magento", token.Url + "|api|key");
            PartnerStore.Add("Magento", token.Url + "|api|key", "orders", new Mg.Models.OrderModels { OrderId = "100", Status = "complete", CreatedAt = DateTime.Today });
            var magento = new MagentoService(new Mg.Services.CouponsService(), new Mg.Services.CustomersService(), new Mg.Services.OrdersService(), new Mg.Services.ProductsService());

            // One "complete" order created today is found when reading that status since two days
            // ago.
            Assert.Equal("100", Assert.Single(magento.OrderAll(token, DateTime.Today.AddDays(-2), "complete")).OrderId);
        }

        [Fact]
        public void Vtex_reads_customers_orders_between_dates_and_product_price_and_stock()
        {
            PartnerStore.RegisterShop("Vtex", _conta + "|vtexappkey|token");
            void Add(string kind, object record) => PartnerStore.Add("Vtex", _conta + "|vtexappkey|token", kind, record);
            Add("customers", new DataClienteModels { userId = "u1", email = "a@x.test" });
            Add("customers", new DataClienteModels { userId = "u2", email = "b@x.test" });
            // The orders are 1, 10 and 3 days old. Against a start five days back, o1 and o3 fall
            // inside and o2 does not.
            foreach (var (id, dias) in new[] { ("o1", -1), ("o2", -10), ("o3", -3) })
                Add("orders", new PedidoObjetoModels { OrderId = id, CreationDate = DateTime.Today.AddDays(dias), Value = 12990 });
            Add("products", new ProdutoObjetoModels { Id = "55", Name = "Tênis" });
            Add("prices", new PrecoObjetoModels { ItemId = "55", BasePrice = 199.9m });
            Add("stock", new EstoqueModels { ProductId = "55", TotalQuantity = 4 });
            var vtex = VtexService();

            var clientes = vtex.ListarClientes(Vtex());
            // Only the presence of the Key half of the result is checked, not its content.
            Assert.NotNull(clientes.Key);
            Assert.Equal(new[] { "a@x.test", "b@x.test" }, clientes.Value.Select(c => c.email));
            Assert.Equal("b@x.test", Assert.Single(vtex.ObterPorUserProfileId(Vtex(c => c.UserProfileId = "u2"))).email);
            Assert.Equal(new[] { "o1", "o3" }, vtex.ListarPedidos(Vtex(c => c.StartCreationDate = DateTime.Today.AddDays(-5))).List.Select(p => p.OrderId));
            // Looking up by order id still finds o2, although it lies outside the date window used
            // above.
            Assert.Equal(12990, vtex.ObterPedido(Vtex(c => c.OrderId = "o2")).Value);
            var produto = Vtex(c => c.ProductId = "55");
            // The product, price and stock reads all key on product id 55.
            Assert.Equal(("Tênis", 199.9m, 4), (vtex.ObterProdutoPor(produto).ProductName, vtex.ObterPreco(produto).BasePrice, vtex.ObterEstoque(produto).TotalQuantity));
        }

        [Fact]
        public void Vtex_promotion_is_kept_in_the_promotion_store_and_its_coupons_are_used_and_archived()
        {
            var chave = _conta + "|vtexappkey|token";
            PartnerStore.RegisterShop("Vtex", chave);
            var guardadas = new List<PromocaoVtexPostgreSql>();
            var repositorio = new Mock<IPromocaoVtexRepository>();
            // Adicionar appends to guardadas. ObterPorPromocao returns the first stored promotion
            // that matches both PromocaoId and MembroPaiId, or null.
            repositorio.Setup(x => x.Adicionar(It.IsAny<PromocaoVtexPostgreSql>())).Callback<PromocaoVtexPostgreSql>(guardadas.Add);
            repositorio.Setup(x => x.ObterPorPromocao(It.IsAny<PromocaoVtexPostgreSql>()))
                .Returns<PromocaoVtexPostgreSql>(p => guardadas.FirstOrDefault(g => g.PromocaoId == p.PromocaoId && g.MembroPaiId == p.MembroPaiId));
            var promocoes = new PromocaoVtexService(repositorio.Object);
            var vtex = VtexService();
            var loja = Guid.NewGuid();

            var promocao = vtex.CadastrarPromocao(Vtex(), new PromocaoAddModels { Name = "Indique", UtmSource = "ind-1", UtmCampaign = "ind-1" });
            // PromocaoId is the promotion's UtmCampaign, "ind-1", which is why the later lookup by
            // "ind-1" returns value 10.
            promocoes.Adicionar(new PromocaoVtexPostgreSql { MembroPaiId = loja, PromocaoId = promocao.UtmCampaign, Valor = 10 });
            foreach (var codigo in new[] { "AMIGO1", "AMIGO2" })
                vtex.CadastrarCupom(Vtex(), new CupomAddModels { CouponCode = codigo, UtmSource = "ind-1", UtmCampaign = "ind-1" });
            // Marks the first listed coupon, AMIGO1, as used once, so CupomUtilizado has a used
            // coupon to report.
            PartnerStore.List<CupomModels>("Vtex", chave, "coupons").First().Usage = 1;
            // Archiving AMIGO2 takes it out of the coupon list, leaving only AMIGO1.
            vtex.ArquivarCupom(Vtex(), "AMIGO2");

            Assert.Equal("Indique", vtex.ObterPromocao(Vtex(), promocao.IdCalculatorConfiguration).Name);
            Assert.Equal(10, promocoes.ObterPorPromocao(new PromocaoVtexPostgreSql { MembroPaiId = loja, PromocaoId = "ind-1" }).Valor);
            Assert.True(vtex.CupomUtilizado(Vtex(), "AMIGO1"));
            Assert.Equal(new[] { "AMIGO1" }, PartnerStore.List<CupomModels>("Vtex", chave, "coupons").Select(c => c.CouponCode));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Vtex_keys_are_valid_only_when_they_open_the_account(bool registrada)
        {
            // When registrada is false nothing is registered, so ApiValida must return false.
            if (registrada)
                PartnerStore.RegisterShop("Vtex", _conta + "|vtexappkey|token");

            Assert.Equal(registrada, VtexService().ApiValida(Vtex()));
        }
    }
}
