/*
 * Drives the Dooca client against PartnerStore, where each test registers a shop under a fresh
 * token and later lists what the platform holds. Redemption tests use a Resgate built with a point
 * balance and the Dooca integration. Prizes are added through Resgate.Premio, and Lancamentos and
 * Cupons record each points debit and each prize coupon. The widget test takes the Dooca
 * IParceiroService from a Container and gives it a "pro" plan through
 * PartnerOnboardingTests.Regras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>The Dooca API client (prize coupons, the widget in the shop's body).</summary>
    public class DoocaApiTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own token and
        /// therefore its own shop.
        /// </summary>
        private readonly string _token = "dooca-" + Guid.NewGuid().ToString("N");

        public DoocaApiTests()
        {
            PartnerStore.RegisterShop("Dooca", _token);
        }

        [Fact]
        public void Prizes_are_redeemed_as_Dooca_coupons_of_their_kind_and_their_points_debited()
        {
            var resgate = new Resgate(saldo: 1000);
            resgate.Integracao(Settings.GrupoParceiroDoocaId, _token);
            var dooca = resgate.Get<IDoocaService>();
            // Four prizes of 250 points and value 15, one per coupon kind; only the last names a
            // product, "p-7".
            var premios = new[] { "fixed", "discount", "free-shipping", "other" }.Select(c => resgate.Premio(c, 250, 15, "p-7")).ToList();

            // Each result is indexed by "code" to get the code the coupon was created with on
            // Dooca.
            var codigos = premios.Select(p => dooca.Coupon(p, Resgate.Documento, resgate.StoreId, resgate.Membro)["code"]).ToList();

            // Each line reads as code, value type, value, free freight and product ids joined by
            // commas. A fixed prize gives fixed_amount 15 and a discount gives percentage 15. Free
            // shipping gives percentage 0 with free freight, and a product prize gives percentage
            // 100 limited to "p-7".
            Assert.Equal(new[] { codigos[0] + " fixed_amount 15 False ", codigos[1] + " percentage 15 False ", codigos[2] + " percentage 0 True ", codigos[3] + " percentage 100 False p-7" },
                PartnerStore.List<DatumCouponModels>("Dooca", _token, "coupons").Select(c => $"{c.Codes.Single().Code} {c.ValueType} {c.Value} {c.IsFreeFreight} {string.Join(",", c.EntitledProductIds ?? new List<string>())}"));
            // Four redemptions of 250 use exactly the balance of 1000, each entry debiting 250.
            Assert.Equal(new[] { -250m, -250m, -250m, -250m }, resgate.Lancamentos.Select(l => l.Pontos));
            Assert.All(resgate.Lancamentos, l => Assert.Equal(SettingsEnum.Parceiros.Dooca, l.Parceiro));
            Assert.Equal(codigos, resgate.Cupons.Select(c => c.Codigo));
            // Prize coupons get type 2 for fixed, 1 for discount, 3 for free shipping and 4 for
            // product.
            Assert.Equal(new[] { 2, 1, 3, 4 }, resgate.Cupons.Select(c => c.Tipo));
            Assert.Equal(premios, resgate.Cupons.Select(c => c.PremioId));
        }

        [Fact]
        public void A_redemption_beyond_the_balance_stores_no_prize_coupon()
        {
            // 100 points is below the 250 the prize costs.
            var resgate = new Resgate(saldo: 100);
            resgate.Integracao(Settings.GrupoParceiroDoocaId, _token);

            var erro = Assert.Throws<Exception>(() => resgate.Get<IDoocaService>().Coupon(resgate.Premio("fixed", 250, 15), Resgate.Documento, resgate.StoreId, resgate.Membro));

            // The message is the generic one, and neither a points entry nor a prize coupon is
            // stored.
            Assert.Equal("Desculpe, ocorreu algum erro, tente novamente.", erro.Message);
            Assert.Empty(resgate.Lancamentos);
            Assert.Empty(resgate.Cupons);
        }

        [Fact]
        public void The_widget_is_appended_to_the_shops_body_switched_off_and_back_on()
        {
            // The shop's body already holds another script, which must be kept ahead of the
            // widget.
            PartnerStore.Add("Dooca", _token, "settings", new StoreInfoModels { AppendToBody = "<script src='chat.js'></script>" });
            var wiring = new Container();
            PartnerOnboardingTests.Regras(wiring, "pro");
            var dooca = wiring.Parceiro(Settings.GrupoParceiroDoocaId);
            var storeId = Guid.NewGuid();
            // The widget URL is built from the store id and the Dooca partner id; the "pro" plan
            // selects sdk.js.
            var widget = $"https://cdn.lordavio.test/files/production/{storeId}/{Settings.GrupoParceiroDoocaId}/fidelidade/v2/js/sdk.js";
            // Single also checks that the shop keeps exactly one settings record through all the
            // calls.
            string Corpo() => Assert.Single(PartnerStore.List<StoreInfoModels>("Dooca", _token, "settings")).AppendToBody;
            void Script(bool ativo) => dooca.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = ativo, Integration = new IntegracaoPostgreSql { ApiKey = _token } });

            Script(true);
            var ligado = Corpo();
            Script(false);
            var desligado = Corpo();
            Script(true);

            // The switched-on body is the existing script, a newline and then the widget's script
            // tag.
            Assert.StartsWith("<script src='chat.js'></script>" + Environment.NewLine + "<script src='" + widget, ligado);
            Assert.Contains("data-partner-type='active'", ligado);
            Assert.DoesNotContain(widget, desligado);
            // Switching off leaves a tag whose URL is a _cdns.removed path for the store instead
            // of the widget URL.
            Assert.Contains($"_cdns.removed/{storeId}/", desligado);
            // Switching back on gives exactly the first body, so the tag is not added twice.
            Assert.Equal(ligado, Corpo());
            // An ApiKey with no registered shop is refused with "Nenhuma loja encontrada.".
            Assert.Equal("Nenhuma loja encontrada.", Assert.Throws<Exception>(() => dooca.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = true, Integration = new IntegracaoPostgreSql { ApiKey = "outra-" + _token } })).Message);
        }
    }
}
