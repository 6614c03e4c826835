using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>Job 46: the Dooca API client (prize coupons, the widget in the shop's body).</summary>
    public class DoocaApiTests
    {
        private readonly string _token = "dooca-" + Guid.NewGuid().ToString("N");

        public DoocaApiTests()
        {
            PartnerStore.RegisterShop("Dooca", _token);
        }

        [Theory]
        [InlineData("fixed", "fixed_amount", "15", false, 2)]
        [InlineData("discount", "percentage", "15", false, 1)]
        [InlineData("free-shipping", "percentage", "100", true, 3)]
        [InlineData("other", "percentage", "100", false, 4)]
        public void A_prize_is_redeemed_as_a_Dooca_coupon_and_its_points_are_debited(string categoria, string tipo, string valor, bool freteGratis, int tipoCupom)
        {
            var resgate = new Resgate(saldo: 500);
            resgate.Integracao(Settings.GrupoParceiroDoocaId, _token);
            var premioId = resgate.Premio(categoria, 300, 15, "p-7");

            var codigo = resgate.Get<IDoocaService>().Coupon(premioId, Resgate.Documento, resgate.StoreId, resgate.Membro)["code"];

            var cupom = Assert.Single(PartnerStore.List<DatumCouponModels>("Dooca", _token, "coupons"));
            Assert.Equal(new[] { codigo, tipo, valor }, new[] { cupom.Codes.Single().Code, cupom.ValueType, cupom.Value });
            Assert.Equal((freteGratis, true), (cupom.IsFreeFreight, cupom.SingleUse));
            Assert.Equal(categoria == "other" ? new[] { "p-7" } : null, cupom.EntitledProductIds);
            var lancamento = Assert.Single(resgate.Lancamentos);
            Assert.Equal((-300m, SettingsEnum.Parceiros.Dooca), (lancamento.Pontos, lancamento.Parceiro));
            var premioCupom = Assert.Single(resgate.Cupons);
            Assert.Equal((codigo, tipoCupom, premioId), (premioCupom.Codigo, premioCupom.Tipo, premioCupom.PremioId));
        }

        [Fact]
        public void The_widget_is_appended_to_the_shops_body_switched_off_and_back_on()
        {
            PartnerStore.Add("Dooca", _token, "settings", new StoreInfoModels { AppendToBody = "<script src='chat.js'></script>" });
            var wiring = new Wiring();
            PartnerOnboardingTests.Regras(wiring, "pro");
            var dooca = wiring.Parceiro(Settings.GrupoParceiroDoocaId);
            var storeId = Guid.NewGuid();
            var widget = $"https://cdn.lordavio.test/files/production/{storeId}/{Settings.GrupoParceiroDoocaId}/fidelidade/v2/js/sdk.js";
            string Corpo() => Assert.Single(PartnerStore.List<StoreInfoModels>("Dooca", _token, "settings")).AppendToBody;
            void Script(bool ativo) => dooca.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = ativo, Integration = new IntegracaoPostgreSql { ApiKey = _token } });

            Script(true);
            var ligado = Corpo();
            Script(false);
            var desligado = Corpo();
            Script(true);

            Assert.StartsWith("<script src='chat.js'></script>" + Environment.NewLine + "<script src='" + widget, ligado);
            Assert.Contains("data-partner-type='active'", ligado);
            Assert.DoesNotContain(widget, desligado);
            Assert.Contains($"_cdns.removed/{storeId}/", desligado);
            Assert.Equal(ligado, Corpo());
            Assert.Equal("Nenhuma loja encontrada.", Assert.Throws<Exception>(() => dooca.Adicionar(new ScriptParceiroViewModel { StoreId = storeId, Active = true, Integration = new IntegracaoPostgreSql { ApiKey = "outra-" + _token } })).Message);
        }
    }
}
