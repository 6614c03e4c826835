/*
 * Tests the Shopify, CartPanda, Simplo7, Yampi, Vnda and EcomPlus partner services, each built
 * from its platform's client services. Every test registers a shop key through Registrar and seeds
 * customers, orders or products under that key in PartnerStore. It then calls the service with the
 * key's parts as separate arguments. Coupon tests read back what the service wrote to the store:
 * the coupon itself and, where the platform needs them, the price rule or the promotion and rule
 * it hangs on. Theories show how each coupon kind (free shipping, fixed, percent, product) maps to
 * the platform's discount type, value and target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Application;
using Xunit;
using Cp = LordaVio.Shared.Data.Partners.Ecommerce.CartPanda;
using Ec = LordaVio.Shared.Data.Partners.Ecommerce.Ecom;
using S7 = LordaVio.Shared.Data.Partners.Ecommerce.Simplo7;
using Sh = LordaVio.Shared.Data.Partners.Ecommerce.Shopify;
using Vn = LordaVio.Shared.Data.Partners.Ecommerce.Vnda;
using Ya = LordaVio.Shared.Data.Partners.Ecommerce.Yampi;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class ShopifyCartPandaSimplo7YampiVndaEcomPlusTests
    {
        /// <summary>
        /// A unique shop name per test instance keeps keys in the static PartnerStore from
        /// overlapping between tests.
        /// </summary>
        private readonly string _loja = "loja" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Registers the key and returns it, so seeding and reading use exactly the registered
        /// string.
        /// </summary>
        private string Registrar(string plataforma, string chave)
        {
            PartnerStore.RegisterShop(plataforma, chave);
            return chave;
        }

        #region Shopify

        /// <summary>
        /// The registered Shopify key is this Hostname and ApiKey joined by a pipe.
        /// </summary>
        private Sh.Models.ConfiguracaoModels Shopify() => new Sh.Models.ConfiguracaoModels { Hostname = _loja + ".myshopify.com", ApiKey = "shpat" };

        /// <summary>
        /// Builds a new service for each call from new Shopify clients and the prize service from
        /// Wiring.
        /// </summary>
        private static ShopifyParceiroService ShopifyService() => new ShopifyParceiroService(new Sh.Services.ClienteService(), new Sh.Services.CupomService(),
            new Sh.Services.RegraDescontoService(), new Sh.Services.PedidoService(), Wiring.PremioService());

        [Fact]
        public void Shopify_creates_a_fixed_coupon_on_its_price_rule_and_reads_customers_and_sales()
        {
            var chave = Registrar("Shopify", _loja + ".myshopify.com|shpat");
            PartnerStore.Add("Shopify", chave, "customers", new Sh.Models.ClienteModels { Id = "1", Email = "ana@x.test" });
            PartnerStore.Add("Shopify", chave, "customers", new Sh.Models.ClienteModels { Id = "2", Email = "bia@x.test" });
            // The order total is a string, and the test expects it back unchanged.
            PartnerStore.Add("Shopify", chave, "orders", new Sh.Models.OrderPedidosModels { Id = 9, TotalLineItemsPrice = "150.00" });
            var shopify = ShopifyService();

            // Adding a fixed coupon returns the code it was given.
            Assert.Equal("FIXO25", shopify.AdicionarCupomValorFixo(Shopify(), "FIXO25", 25));

            // One call creates one price rule and one discount code, and both land in their own
            // store kinds.
            var regra = Assert.Single(PartnerStore.List<Sh.Models.RegraDescontoModels>("Shopify", chave, "pricerules"));
            var cupom = Assert.Single(PartnerStore.List<Sh.Models.DiscountCodeCupomModels>("Shopify", chave, "coupons"));
            // The rule is titled with the code and holds the value negated: 25 becomes -25.0, as a
            // fixed amount off line items.
            Assert.Equal(("FIXO25", -25d, "fixed_amount", "line_item"), (regra.Title, regra.Value, regra.ValueType, regra.TargetType));
            // The discount code points at its rule through the rule's Id converted to a string.
            Assert.Equal(("FIXO25", regra.Id.ToString()), (cupom.Code, cupom.PriceRuleId));
            var clientes = shopify.Clientes(Shopify());
            Assert.Equal(new[] { "ana@x.test", "bia@x.test" }, clientes.Value.Customers.Select(c => c.Email));
            // The Key half of the customer result is expected to contain bia's email; nothing else
            // about it is asserted.
            Assert.Contains("bia@x.test", clientes.Key);
            Assert.Equal("150.00", Assert.Single(shopify.Vendas(Shopify()).Value.Orders).TotalLineItemsPrice);
            // Validation passes here because the shop has customers, unlike the shop in the test
            // further down.
            Assert.True(shopify.ValidarApi(Shopify()));
        }

        /// <summary>
        /// "frete" becomes 100 percent off the shipping line for all items. "porcentagem" becomes
        /// 15 percent off line items for all items. "produto" becomes a fixed 15 off line items,
        /// entitled only to product 777.
        /// </summary>
        [Theory]
        [InlineData("frete", "shipping_line", "percentage", -100d, "all", null)]
        [InlineData("porcentagem", "line_item", "percentage", -15d, "all", null)]
        [InlineData("produto", "line_item", "fixed_amount", -15d, "entitled", 777L)]
        public void Shopify_price_rule_follows_the_coupon_kind(string tipo, string alvo, string tipoValor, double valor, string selecao, long? produto)
        {
            var chave = Registrar("Shopify", _loja + ".myshopify.com|shpat");
            var shopify = ShopifyService();
            // Exactly one of these three calls runs in each case, so exactly one rule and one
            // coupon exist afterwards.
            if (tipo == "frete") shopify.AdicionarCupomFreteGratis(Shopify(), "C1");
            if (tipo == "porcentagem") shopify.AdicionarCupomPorcentagem(Shopify(), "C1", 15);
            if (tipo == "produto") shopify.AdicionarCupomProduto(Shopify(), "C1", 777, 15);

            var regra = Assert.Single(PartnerStore.List<Sh.Models.RegraDescontoModels>("Shopify", chave, "pricerules"));
            Assert.Equal((alvo, tipoValor, valor, selecao), (regra.TargetType, regra.ValueType, regra.Value, regra.TargetSelection));
            // Products is null for the kinds other than "produto", so the ?. yields null and
            // matches those cases' null.
            Assert.Equal(produto, regra.Products?.Single());
            Assert.Equal(regra.Id.ToString(), Assert.Single(PartnerStore.List<Sh.Models.DiscountCodeCupomModels>("Shopify", chave, "coupons")).PriceRuleId);
        }

        [Fact]
        public void Shopify_keys_of_a_shop_without_customers_are_not_valid()
        {
            // The key is registered but no customers are seeded, and that alone must make
            // validation fail.
            Registrar("Shopify", _loja + ".myshopify.com|shpat");

            Assert.False(ShopifyService().ValidarApi(Shopify()));
        }

        #endregion

        #region CartPanda

        /// <summary>
        /// Builds a new CartPanda service on each call from new order, customer and coupon clients.
        /// </summary>
        private static CartPandaParceiroService CartPanda() => new CartPandaParceiroService(new Cp.Services.PedidoService(), new Cp.Services.ClienteService(), new Cp.Services.CupomService());

        [Fact]
        public void CartPanda_creates_a_percent_coupon_and_lists_new_customers_and_orders_of_a_status()
        {
            // The key is the shop and the token joined by a pipe.
            var chave = Registrar("CartPanda", _loja + "|cp-token");
            // The customers are 30, 2 and 1 days old, so listing since seven days back yields c2
            // and c3.
            foreach (var (id, dias) in new[] { ("c1", -30), ("c2", -2), ("c3", -1) })
                PartnerStore.Add("CartPanda", chave, "customers", new Cp.Models.ClienteDataModels { Id = id, CreatedAt = DateTime.Today.AddDays(dias) });
            // All orders are a day old; only their fulfillment status differs.
            foreach (var (id, status) in new[] { ("p1", "fulfilled"), ("p2", "pending"), ("p3", "fulfilled") })
                PartnerStore.Add("CartPanda", chave, "orders", new Cp.Models.OrderPedidoModels { Id = id, FulfillmentStatus = status, CreatedAt = DateTime.Today.AddDays(-1) });
            var cartPanda = CartPanda();

            var cupom = cartPanda.AdicionarCupomPorcentagem(_loja, "cp-token", "DEZ", 10);

            // A percent coupon keeps the code and stores the type "percentage" with the discount
            // 10.
            Assert.Equal(("DEZ", "percentage", 10m), (cupom.Code, cupom.Type, cupom.Discount));
            // The returned coupon's Id must match the one record the service stored.
            Assert.Single(PartnerStore.List<Cp.Models.CupomDataModels>("CartPanda", chave, "coupons"), c => c.Id == cupom.Id);
            Assert.Equal(new[] { "c2", "c3" }, cartPanda.ListarCliente(_loja, "cp-token", 1, DateTime.Today.AddDays(-7)).Customers.Select(c => c.Id));
            // Filtering on "fulfilled" keeps p1 and p3 and drops the pending p2.
            Assert.Equal(new[] { "p1", "p3" }, cartPanda.ListarPedidos(_loja, "cp-token", DateTime.Today, "fulfilled").Orders.Select(p => p.Id));
            Assert.True(cartPanda.ValidarApi(_loja, "cp-token"));
        }

        /// <summary>
        /// "frete" becomes free_shipping with discount 0, and "fixo" fixed_amount 30. "produto"
        /// becomes 100 percent applied to specific_products.
        /// </summary>
        [Theory]
        [InlineData("frete", "free_shipping", 0, null)]
        [InlineData("fixo", "fixed_amount", 30, null)]
        [InlineData("produto", "percentage", 100, "specific_products")]
        public void CartPanda_coupon_type_follows_the_coupon_kind(string tipo, string tipoCupom, int desconto, string aplicaEm)
        {
            Registrar("CartPanda", _loja + "|cp-token");
            // Only the product coupon takes a product id, "prod-9".
            var cupom = tipo == "frete" ? CartPanda().AdicionarCupomFrete(_loja, "cp-token", "C1")
                : tipo == "fixo" ? CartPanda().AdicionarCupomFixo(_loja, "cp-token", "C1", 30)
                : CartPanda().AdicionarCupomProduto(_loja, "cp-token", "C1", "prod-9");

            Assert.Equal((tipoCupom, (decimal)desconto, aplicaEm), (cupom.Type, cupom.Discount, cupom.AppliesTo));
            // The specific-product list exists only for "produto" and is null for the other kinds.
            Assert.Equal(tipo == "produto" ? new List<string> { "prod-9" } : null, cupom.AppliesToSpecificProduct);
        }

        #endregion

        #region Simplo7

        /// <summary>
        /// Builds a new Simplo7 service on each call from new coupon, product, order and customer
        /// clients.
        /// </summary>
        private static Simplo7ParceiroService Simplo7() => new Simplo7ParceiroService(new S7.Services.CupomService(), new S7.Services.ProdutoService(), new S7.Services.PedidoService(), new S7.Services.ClienteService());

        [Fact]
        public void Simplo7_creates_a_fixed_coupon_and_lists_customers_and_orders_of_a_status_since_a_date()
        {
            // The key is the shop and "s7" joined by a pipe.
            var chave = Registrar("Simplo7", _loja + "|s7");
            foreach (var id in new[] { "1", "2" })
                PartnerStore.Add("Simplo7", chave, "customers", new S7.Models.ResultClienteModels { Clientes = new S7.Models.ClientesResultClienteModels { Id = id } });
            // Order 10 has status "2" and is a day old, 11 has status "2" but is 20 days old, and
            // 12 is a day old with status "5". Status "2" since seven days back therefore leaves
            // only 10.
            foreach (var (id, status, dias) in new[] { ("10", "2", -1), ("11", "2", -20), ("12", "5", -1) })
                PartnerStore.Add("Simplo7", chave, "orders", new S7.Models.ResultPedidoModels { Wspedido = new S7.Models.WspedidoPedidoModels { Id = id, PedidoStatusId = status, DataPedido = DateTime.Today.AddDays(dias) } });
            var simplo7 = Simplo7();

            var cupom = simplo7.AdicionarCupomFixo(_loja, "s7", "S7FIXO", "Prêmio", 12.5m);

            // A fixed coupon is typed "valor" and carries the given 12.5.
            Assert.Equal(("S7FIXO", "valor", 12.5m), (cupom.Codigo, cupom.Tipo, cupom.Valor));
            Assert.Single(PartnerStore.List<S7.Models.CupomRetonoModels>("Simplo7", chave, "coupons"), c => c.Id == cupom.Id);
            Assert.Equal(new[] { "1", "2" }, simplo7.BuscarClientes(_loja, "s7", 1).Resultado.Select(c => c.Clientes.Id));
            Assert.Equal("10", Assert.Single(simplo7.BuscarPedidos(_loja, "s7", 1, "2", DateTime.Today.AddDays(-7)).Resultado).Wspedido.Id);
            // Validation passes with the same shop and token pair used for the key.
            Assert.True(simplo7.ValidarApi(_loja, "s7"));
        }

        /// <summary>
        /// The coupon is worth the promotional price when that is non-zero and the sale price
        /// otherwise: 80 with 65 gives 65, while 80 with 0 gives 80.
        /// </summary>
        [Theory]
        [InlineData(80, 65, 65)]
        [InlineData(80, 0, 80)]
        public void Simplo7_product_coupon_is_worth_the_product_price_on_sale_or_not(int venda, int promocao, int valor)
        {
            var chave = Registrar("Simplo7", _loja + "|s7");
            PartnerStore.Add("Simplo7", chave, "products", new S7.Models.ProdutoEstoqueModels { ProdutoId = "p1", ValorVenda = venda, ValorPromocao = promocao });

            var cupom = Simplo7().AdicionarCupomProduto(_loja, "s7", "PROD", "Brinde", "p1");

            // Besides the value, a product coupon has TipoCupom "2", Tipo "valor" and the product
            // id it was made for.
            Assert.Equal(("2", "valor", "p1", (decimal)valor), (cupom.TipoCupom, cupom.Tipo, cupom.ProdutoId, cupom.Valor));
        }

        [Fact]
        public void Simplo7_product_coupon_of_an_unknown_product_is_refused()
        {
            var chave = Registrar("Simplo7", _loja + "|s7");

            // No product with this id was seeded, so creation is refused.
            var ex = Assert.Throws<Exception>(() => Simplo7().AdicionarCupomProduto(_loja, "s7", "PROD", "Brinde", "nao-existe"));

            Assert.Equal("Produto não encontrado", ex.Message);
            // A refused product coupon leaves nothing in the coupon store.
            Assert.Empty(PartnerStore.List<S7.Models.CupomRetonoModels>("Simplo7", chave, "coupons"));
        }

        #endregion

        #region Yampi

        /// <summary>
        /// Builds a new Yampi service on each call from new order, customer and coupon clients.
        /// </summary>
        private static YampiParceiroService Yampi() => new YampiParceiroService(new Ya.Services.PedidoService(), new Ya.Services.ClienteService(), new Ya.Services.CupomService());

        [Fact]
        public void Yampi_creates_a_free_shipping_coupon_and_lists_customers_and_orders_since_a_date()
        {
            // The Yampi key joins the shop, the token and the secret with pipes, and every call
            // below passes those three separately.
            var chave = Registrar("Yampi", _loja + "|ya-token|ya-secret");
            // The customers are 1 and 40 days old.
            foreach (var (id, dias) in new[] { ("1", -1), ("2", -40) })
                PartnerStore.Add("Yampi", chave, "customers", new Ya.Models.ClienteModelsDatum { Id = id, CreatedAt = DateTime.Today.AddDays(dias) });
            // The orders are 1, 2 and 40 days old, so listing since seven days back returns A1 and
            // A2.
            foreach (var (numero, dias) in new[] { ("A1", -1), ("A2", -2), ("A3", -40) })
                PartnerStore.Add("Yampi", chave, "orders", new Ya.Models.PedidoModelsDatum { Number = numero, CreatedAt = DateTime.Today.AddDays(dias) });
            var yampi = Yampi();

            var cupom = yampi.AdicionarCupomFrete(_loja, "ya-token", "ya-secret", "FRETE").Data;

            // The free-shipping coupon sets FreeShipment to true and its value to 0.
            Assert.Equal(("FRETE", true, 0m), (cupom.Code, cupom.FreeShipment, cupom.Value));
            Assert.Single(PartnerStore.List<Ya.Models.CupomModelsData>("Yampi", chave, "coupons"), c => c.Id == cupom.Id);
            // Only customer "1" is recent enough for the seven-day window.
            Assert.Equal("1", Assert.Single(yampi.ListarCliente(_loja, "ya-token", "ya-secret", 1, DateTime.Today.AddDays(-7)).Data).Id);
            Assert.Equal(new[] { "A1", "A2" }, yampi.ListarPedidos(_loja, "ya-token", "ya-secret", DateTime.Today.AddDays(-7)).Data.Select(p => p.Number));
            Assert.True(yampi.ValidarApi(_loja, "ya-token", "ya-secret"));
        }

        /// <summary>
        /// "fixo" becomes discount type "v" with 30, and "porcentagem" type "p" with 30. "produto"
        /// becomes "p" with 100, limited to prod-3. None of them sets FreeShipment.
        /// </summary>
        [Theory]
        [InlineData("fixo", "v", 30)]
        [InlineData("porcentagem", "p", 30)]
        [InlineData("produto", "p", 100)]
        public void Yampi_discount_type_and_value_follow_the_coupon_kind(string tipo, string tipoDesconto, int valor)
        {
            Registrar("Yampi", _loja + "|ya-token|ya-secret");
            var cupom = (tipo == "fixo" ? Yampi().AdicionarCupomFixo(_loja, "ya-token", "ya-secret", "C1", 30)
                : tipo == "porcentagem" ? Yampi().AdicionarCupomPorcentagem(_loja, "ya-token", "ya-secret", "C1", 30)
                : Yampi().AdicionarCupomProduto(_loja, "ya-token", "ya-secret", "C1", "prod-3")).Data;

            Assert.Equal((tipoDesconto, (decimal)valor, false), (cupom.DiscountType, cupom.Value, cupom.FreeShipment));
            // Restrictions is null except for "produto", so ?. yields null in the other cases.
            Assert.Equal(tipo == "produto" ? new List<string> { "prod-3" } : null, cupom.Restrictions?.Include.ProductsIds);
        }

        #endregion

        #region Vnda

        /// <summary>
        /// Builds a new Vnda service on each call from new customer, order, promotion, rule and
        /// coupon clients.
        /// </summary>
        private static VndaParceiroService Vnda() => new VndaParceiroService(new Vn.Services.ClienteService(), new Vn.Services.PedidoService(),
            new Vn.Services.PromocaoService(), new Vn.Services.RegraService(), new Vn.Services.CupomService());

        [Fact]
        public void Vnda_creates_the_promotion_its_rule_and_coupon_and_lists_customers_and_orders()
        {
            // The key is the domain and the token joined by a pipe, while the service takes the
            // token first and the domain second.
            var chave = Registrar("Vnda", _loja + ".vnda.com.br|vnda-token");
            foreach (var email in new[] { "ana@x.test", "bia@x.test" })
                PartnerStore.Add("Vnda", chave, "customers", new Vn.Models.ClienteModels { Email = email });
            // Order 1 is confirmed and a day old, 2 is canceled, and 3 is confirmed but 30 days
            // old.
            foreach (var (id, status, dias) in new[] { ("1", "confirmed", -1), ("2", "canceled", -1), ("3", "confirmed", -30) })
                PartnerStore.Add("Vnda", chave, "orders", new Vn.Models.PedidoModels { Id = id, Status = status, ReceivedAt = DateTime.Today.AddDays(dias) });
            var vnda = Vnda();

            // A percent coupon of 15 builds a promotion, a rule and a coupon.
            var cupom = vnda.AdicionarCupomPorcentagem("vnda-token", _loja + ".vnda.com.br", "VN15", 15, "Prêmio 15%");

            // The promotion takes the coupon code as its name and the last argument as its
            // description.
            var promocao = Assert.Single(PartnerStore.List<Vn.Models.PromocaoModels>("Vnda", chave, "promotions"));
            // The rules and coupons are stored under kinds built from the promotion id, so they
            // can only be found after the promotion is read.
            var regra = Assert.Single(PartnerStore.List<Vn.Models.RegraModels>("Vnda", chave, "promotions/" + promocao.Id + "/rules"));
            Assert.Equal(("VN15", "Prêmio 15%"), (promocao.Name, promocao.Description));
            // The rule holds 15 with the amount type "%".
            Assert.Equal((15m, "%"), (regra.Amount, regra.AmountType));
            Assert.Equal(cupom.Id, Assert.Single(PartnerStore.List<Vn.Models.CupomModels>("Vnda", chave, "promotions/" + promocao.Id + "/coupons")).Id);
            // The email filter returns only bia of the two customers.
            Assert.Equal("bia@x.test", Assert.Single(vnda.ListarClientes("vnda-token", _loja + ".vnda.com.br", 1, "bia@x.test")).Email);
            // Confirmed since seven days back leaves only order 1.
            Assert.Equal("1", Assert.Single(vnda.ListarPedidos("vnda-token", _loja + ".vnda.com.br", "confirmed", DateTime.Today.AddDays(-7))).Id);
            Assert.True(vnda.ValidarApi("vnda-token", _loja + ".vnda.com.br"));
        }

        /// <summary>
        /// "frete" becomes 100 "%" applied to shipping, and "fixo" 40 "R$" with no target.
        /// "produto" becomes 100 "%" on sku-8.
        /// </summary>
        [Theory]
        [InlineData("frete", 100, "%", "shipping", null)]
        [InlineData("fixo", 40, "R$", null, null)]
        [InlineData("produto", 100, "%", null, "sku-8")]
        public void Vnda_promotion_rule_follows_the_coupon_kind(string tipo, int valor, string tipoValor, string aplicaEm, string produto)
        {
            var dominio = _loja + ".vnda.com.br";
            var chave = Registrar("Vnda", dominio + "|vnda-token");
            var cupom = tipo == "frete" ? Vnda().AdicionarCupomFrete("vnda-token", dominio, "C1", "Frete")
                : tipo == "fixo" ? Vnda().AdicionarCupomFixo("vnda-token", dominio, "C1", 40, "Fixo")
                : Vnda().AdicionarCupomProduto("vnda-token", dominio, "C1", "Produto", "sku-8");

            var promocao = Assert.Single(PartnerStore.List<Vn.Models.PromocaoModels>("Vnda", chave, "promotions"));
            var regra = Assert.Single(PartnerStore.List<Vn.Models.RegraModels>("Vnda", chave, "promotions/" + promocao.Id + "/rules"));
            Assert.Equal(((decimal)valor, tipoValor, aplicaEm, produto), (regra.Amount, regra.AmountType, regra.ApplyTo, regra.ProductId));
            Assert.Equal("C1", cupom.Code);
        }

        #endregion

        #region EcomPlus

        /// <summary>
        /// Builds a new EcomPlus service on each call from new coupon, order and customer clients.
        /// </summary>
        private static EcomPlusParceiroService EcomPlus() => new EcomPlusParceiroService(new Ec.Services.CupomService(), new Ec.Services.PedidoService(), new Ec.Services.ClienteService());

        [Fact]
        public void EcomPlus_creates_a_fixed_coupon_and_reads_customers_and_sales()
        {
            // EcomPlus is registered under the platform name "Ecom", and its key is the shop id
            // alone.
            var chave = Registrar("Ecom", _loja);
            var configuracao = new Ec.Models.ConfiguracaoModels { LojaId = _loja };
            PartnerStore.Add("Ecom", chave, "customers", new Ec.Models.ResultClienteModels { Id = "c1", Email = "ana@x.test" });
            PartnerStore.Add("Ecom", chave, "customers", new Ec.Models.ResultClienteModels { Id = "c2", Email = "bia@x.test" });
            PartnerStore.Add("Ecom", chave, "orders", new Ec.Models.ResultPedidoModels { Id = "o1", Amount = new Ec.Models.AmountResultPedidoModels { Total = 99 } });
            var ecom = EcomPlus();

            // The fixed coupon returns its code. The last argument, true, ends up as the coupon's
            // CumulativeDiscount.
            Assert.Equal("EC20", ecom.AdicionarCupomValorFixo(configuracao, "EC20", 20, true));

            var cupom = Assert.Single(PartnerStore.List<Ec.Models.CupomModels>("Ecom", chave, "coupons"));
            // A fixed coupon takes 20 off the subtotal and can be used once.
            Assert.Equal(("EC20", true, "subtotal", "fixed", 20m, 1), (cupom.ValueName, cupom.Coupon.CumulativeDiscount, cupom.Coupon.Discount.ApplyAt,
                cupom.Coupon.Discount.Type, cupom.Coupon.Discount.Value, cupom.Coupon.UsageLimit));
            Assert.Equal(new[] { "c1", "c2" }, ecom.Clientes(configuracao).Result.Select(c => c.Id));
            Assert.Equal(99, Assert.Single(ecom.Vendas(configuracao).Result).Amount.Total);
            Assert.True(ecom.ValidarApi(configuracao));
            // A LojaId that was never registered fails validation.
            Assert.False(ecom.ValidarApi(new Ec.Models.ConfiguracaoModels { LojaId = "outra-" + _loja }));
        }

        [Theory]
        [InlineData("frete", "freight", "percentage", 100, null)]
        [InlineData("porcentagem", "subtotal", "percentage", 12, null)]
        [InlineData("produto", "subtotal", "percentage", 100, "sku-4")]
        public void EcomPlus_discount_follows_the_coupon_kind(string tipo, string aplicaEm, string tipoDesconto, int valor, string produto)
        {
            var chave = Registrar("Ecom", _loja);
            var configuracao = new Ec.Models.ConfiguracaoModels { LojaId = _loja };
            // Every case passes false as the last argument.
            var codigo = tipo == "frete" ? EcomPlus().AdicionarCupomFreteGratis(configuracao, "C1", false)
                : tipo == "porcentagem" ? EcomPlus().AdicionarCupomPorcentagem(configuracao, "C1", 12, false)
                : EcomPlus().AdicionarCupomProduto(configuracao, "C1", "sku-4", false);

            var cupom = Assert.Single(PartnerStore.List<Ec.Models.CupomModels>("Ecom", chave, "coupons"));
            // "frete" becomes 100 percent off freight, and "porcentagem" 12 percent off the
            // subtotal. "produto" becomes 100 percent off the subtotal, limited to sku-4.
            Assert.Equal(("C1", aplicaEm, tipoDesconto, (decimal)valor), (codigo, cupom.Coupon.Discount.ApplyAt, cupom.Coupon.Discount.Type, cupom.Coupon.Discount.Value));
            // ProductsIds is null except for "produto", so ?. yields null in the other cases.
            Assert.Equal(produto, cupom.Coupon.ProductsIds?.Single());
        }

        #endregion
    }
}
