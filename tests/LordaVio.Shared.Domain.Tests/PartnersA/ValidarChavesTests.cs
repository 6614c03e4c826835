/*
 * Tests the key-check service resolved from the Container, one partner platform at a time. Each
 * test registers a shop key in PartnerStore and sometimes seeds orders or customers under it. It
 * then calls the platform's check and asserts the returned flags and the Note text. For some
 * platforms it also reads back what the check wrote to the store, such as a customer, a credit, a
 * coupon or a promotion. Each platform builds its key by joining account parts in its own way, and
 * a key that was never registered is expected to fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using Xunit;
using Ecommerce = LordaVio.Shared.Data.Partners.Ecommerce;
using Erp = LordaVio.Shared.Data.Partners.ERP;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>Checking the partner API keys a shop gives, platform by platform.</summary>
    public class ValidarChavesTests
    {
        /// <summary>
        /// Resolved once per test, because xUnit builds a new instance of the class for every test
        /// case.
        /// </summary>
        private readonly IValidarChavesService _servico = new Container().Get<IValidarChavesService>();
        /// <summary>
        /// PartnerStore is reached through static calls, so this fresh id per instance keeps each
        /// test's keys and records apart from every other test's.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N");

        [Fact]
        public void TrayCorp_keys_open_orders_statuses_customers_and_the_current_account()
        {
            var token = "traycorp-" + _id;
            // The token is registered as it stands, so the same string must be passed to the
            // check.
            PartnerStore.RegisterShop("TrayCorp", token);
            // Two orders with different statuses and dates give the sales and status checks
            // something to read.
            PartnerStore.Add("TrayCorp", token, "orders", new Ecommerce.TrayCorp.Models.OrdersModels { PedidoId = 1, SituacaoPedidoId = 3, Data = DateTime.Now.AddDays(-2) });
            PartnerStore.Add("TrayCorp", token, "orders", new Ecommerce.TrayCorp.Models.OrdersModels { PedidoId = 2, SituacaoPedidoId = 5, Data = DateTime.Now.AddDays(-9) });

            var resultado = _servico.TrayCorp(token);

            // Comparing all six flags as one array makes a single failure show which check fell
            // over.
            Assert.Equal(new[] { true, true, true, true, true, true }, new[] { resultado.ValidKey, resultado.Sales, resultado.Status, resultado.Customers, resultado.AddCustomers, resultado.SearchAccounts });
            Assert.Equal("", resultado.Note);
            // A passing check leaves exactly one customer behind, plus one current-account credit
            // for that customer's email with a value of 1.
            var cliente = Assert.Single(PartnerStore.List<Ecommerce.TrayCorp.Models.CustomerModels>("TrayCorp", token, "customers"));
            var lancamento = Assert.Single(PartnerStore.List<Ecommerce.TrayCorp.Entities.CurrentAccountEntry>("TrayCorp", token, "credits"));
            Assert.Equal(cliente.Email, lancamento.Email);
            Assert.Equal(1, lancamento.Entry.valor);
        }

        [Fact]
        public void An_unknown_TrayCorp_token_is_reported_in_the_note()
        {
            // Nothing was registered under this token, so every call the check makes is expected
            // to fail.
            var resultado = _servico.TrayCorp("traycorp-" + _id);

            Assert.False(resultado.ValidKey || resultado.Sales || resultado.Customers || resultado.AddCustomers || resultado.SearchAccounts);
            // The note joins the customer failure and the current-account failure with ", " in
            // that order. Status is not part of the assertion above.
            Assert.Equal("Não foi possível buscar clientes, Ocorreu um erro na conta corrente", resultado.Note);
        }

        [Theory]
        [InlineData("NuvemShop")]
        [InlineData("Dooca")]
        [InlineData("Tray")]
        [InlineData("Tiny")]
        [InlineData("WBuy")]
        [InlineData("BWCenter")]
        public void A_key_is_valid_only_for_a_shop_the_platform_knows(string platform)
        {
            // User and secret share the test id. For id abc, WBuy's key becomes
            // "conta-abc:chave-abc" and the pipe-joined platforms get "conta-abc|chave-abc".
            var (usuario, senha) = ("conta-" + _id, "chave-" + _id);
            // Dooca and Tiny are keyed by the secret alone, WBuy by user and secret joined with a
            // colon, and the rest with a pipe.
            PartnerStore.RegisterShop(platform, platform switch
            {
                "Dooca" or "Tiny" => senha,
                "WBuy" => usuario + ":" + senha,
                _ => usuario + "|" + senha
            });

            // Only the secret is passed in, and the user stays fixed, so a wrong secret alone must
            // make the key invalid.
            Func<string, ValidarChavesViewModel> validar = platform switch
            {
                "NuvemShop" => s => _servico.NuvemShop(usuario, s),
                "Dooca" => s => _servico.Dooca(s),
                "Tray" => s => _servico.TrayCommerce(usuario, s),
                "Tiny" => s => _servico.Tiny(s),
                "WBuy" => s => _servico.Wbuy(usuario, s),
                _ => s => _servico.BwCenter(usuario, s)
            };

            Assert.True(validar(senha).ValidKey);
            // Appending "-outra" produces a key that was never registered.
            Assert.False(validar(senha + "-outra").ValidKey);
        }

        [Theory]
        [InlineData("WooCommerce", true)]
        [InlineData("WooCommerce", false)]
        [InlineData("Bling", true)]
        [InlineData("Bling", false)]
        public void WooCommerce_and_Bling_keys_note_when_customers_or_sales_are_missing(string platform, bool comDados)
        {
            var (url, chave, segredo) = ("https://loja-" + _id + ".test", "ck-" + _id, "cs-" + _id);
            // Bling takes the bare key. WooCommerce is registered under url, key and secret joined
            // by pipes, matching the three arguments passed to it below.
            var key = platform == "Bling" ? chave : url + "|" + chave + "|" + segredo;
            PartnerStore.RegisterShop(platform, key);
            // One customer and one order in each platform's own model are enough to clear both
            // integration warnings.
            if (comDados && platform == "Bling")
            {
                PartnerStore.Add(platform, key, "customers", new Erp.Bling.Models.ContatoClienteResultModels { Id = "1", Nome = "Ana" });
                PartnerStore.Add(platform, key, "orders", new Erp.Bling.Models.DetalhePedido { Pedido = new Erp.Bling.Models.PedidoBlingModels { Numero = "10" } });
            }
            else if (comDados)
            {
                PartnerStore.Add(platform, key, "customers", new Ecommerce.WooCommerce.Models.CustomerModels { Id = 1, FirstName = "Ana" });
                PartnerStore.Add(platform, key, "orders", new Ecommerce.WooCommerce.Models.OrderModels { Id = 10, Status = "completed" });
            }

            var resultado = platform == "Bling" ? _servico.Bling(chave) : _servico.WooCommerce(url, chave, segredo);

            // The key stays valid without data; only the note changes.
            Assert.True(resultado.ValidKey);
            // The customer warning comes before the sales warning.
            Assert.Equal(comDados ? "" : "Verifique a integração de clientes, Verifique a integração de vendas", resultado.Note);
        }

        [Fact]
        public void A_LojaIntegrada_key_is_valid_when_a_test_coupon_can_be_made()
        {
            var chave = "li-" + _id;
            PartnerStore.RegisterShop("LojaIntegrada", chave);

            var valida = _servico.LojaIntegrada(chave);
            // The same key with a suffix was never registered and serves as the invalid case.
            var invalida = _servico.LojaIntegrada(chave + "-outra");

            Assert.True(valida.ValidKey);
            // A valid key leaves a single test coupon of type "fixo", with value "1" and a code
            // starting with FIDELIZAR.
            var cupom = Assert.Single(PartnerStore.List<Ecommerce.LojaIntegrada.Models.ObjectCupomModels>("LojaIntegrada", chave, "coupons"));
            Assert.Equal(new[] { "fixo", "1" }, new[] { cupom.Tipo, cupom.Valor });
            Assert.StartsWith("FIDELIZAR", cupom.Codigo);
            Assert.False(invalida.ValidKey);
            Assert.NotEmpty(invalida.Note);
        }

        [Fact]
        public void Vtex_keys_open_orders_customers_and_a_test_promotion_with_its_coupon()
        {
            var config = new Ecommerce.Vtex.Models.ConfiguracaoModel { AccountName = "loja" + _id, AppKey = "key-" + _id, AppToken = "token-" + _id };
            // The Vtex key joins account name, app key and app token with pipes, in the order the
            // config carries them.
            var key = config.AccountName + "|" + config.AppKey + "|" + config.AppToken;
            PartnerStore.RegisterShop("Vtex", key);
            PartnerStore.Add("Vtex", key, "orders", new Ecommerce.Vtex.Models.PedidoObjetoModels { OrderId = "v1", CreationDate = DateTime.Now.AddDays(-1) });
            PartnerStore.Add("Vtex", key, "orders", new Ecommerce.Vtex.Models.PedidoObjetoModels { OrderId = "v2", CreationDate = DateTime.Now.AddDays(-2) });

            var resultado = _servico.Vtex(config);
            // Only AppToken differs, so the joined key no longer matches the registered one.
            var outra = _servico.Vtex(new Ecommerce.Vtex.Models.ConfiguracaoModel { AccountName = config.AccountName, AppKey = config.AppKey, AppToken = "outro" });

            Assert.Equal(new[] { true, true, true, true }, new[] { resultado.ValidKey, resultado.Sales, resultado.Customers, resultado.Coupon });
            Assert.Equal("", resultado.Note);
            var promocao = Assert.Single(PartnerStore.List<Ecommerce.Vtex.Models.PromocaoModels>("Vtex", key, "promotions"));
            // The promotion and the coupon created by the check share one UtmSource.
            Assert.Equal(promocao.UtmSource, Assert.Single(PartnerStore.List<Ecommerce.Vtex.Models.CupomModels>("Vtex", key, "coupons")).UtmSource);
            Assert.False(outra.ValidKey || outra.Sales || outra.Customers || outra.Coupon);
            // A rejected key clears every flag and puts the coupon/promotion error in the note.
            Assert.Equal("Erro ao adicionar cupom/promoção", outra.Note);
        }
    }
}
