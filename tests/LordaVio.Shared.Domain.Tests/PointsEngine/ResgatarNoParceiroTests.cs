/*
 * These tests check that the redemption service registered for each partner group creates the
 * reward in the right shop. The service is picked from the Loja container by GrupoParceiroId and
 * is given a MotorDePontoPostgreSql built by Resgate, whose credentials carry a random suffix. The
 * theory registers a shop in PartnerStore under a key made from those credentials and runs
 * Resgatar. It then checks the returned log, and checks that the shop's records, listed through
 * Registros, contain the coupon code. The Jet test swaps the external-coupon repository for an
 * in-memory list, and the Vtex test builds its service from mocks to capture the promotion it
 * sends.
 */
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;
using Vtex = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>
    /// Each platform's IResgatarNoParceiroService (keyed by GrupoParceiroId) creates the redemption's coupon
    /// in that platform's stand-in, in the shop known by the integration's credentials.
    /// </summary>
    public class ResgatarNoParceiroTests
    {
        /// <summary>
        /// Each row gives a Settings field name, a platform name, a shop-key template with {ak},
        /// {cs}, {sub} and {dom} placeholders, and the record type to search. A type with '*' names
        /// nested records, which Registros expands.
        /// </summary>
        [Theory]
        [InlineData("GrupoParceiroSimplo7Id", "Simplo7", "{cs}|{ak}", "coupons")]
        [InlineData("GrupoParceiroYampiId", "Yampi", "{sub}|{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroVndaId", "Vnda", "{dom}|{ak}", "promotions/*/coupons")]
        [InlineData("GrupoParceiroEcomPlusId", "Ecom", "{ak}", "coupons")]
        [InlineData("GrupoParceiroKruzerId", "Kruzer", "{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroLojaIntegradaId", "LojaIntegrada", "{ak}", "coupons")]
        [InlineData("GrupoParceiroWooCommerceId", "WooCommerce", "{dom}|{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroNuvemId", "NuvemShop", "{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroDoocaId", "Dooca", "{ak}", "coupons")]
        [InlineData("GrupoParceiroIrrobaId", "Irroba", "{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroBwCenterId", "BWCenter", "{sub}|{cs}", "coupons")]
        [InlineData("GrupoParceiroTrayId", "Tray", "{sub}|{ak}", "coupons")]
        [InlineData("GrupoParceiroVtexId", "Vtex", "{sub}|{ak}|{cs}", "coupons")]
        [InlineData("GrupoParceiroWBuyId", "WBuy", "{ak}:{cs}", "coupons")]
        [InlineData("GrupoParceiroTrayCorpId", "TrayCorp", "{ak}", "credits")]
        [InlineData("GrupoParceiroShopifyId", "Shopify", "{sub}|{ak}", "coupons")]
        [InlineData("GrupoParceiroCartPandaId", "CartPanda", "{sub}|{ak}", "coupons")]
        [InlineData("GrupoParceiroBetalabsId", "Betalabs", "{sub}|{ak}", "coupons")]
        public void Cada_plataforma_cria_o_cupom_do_resgate_na_sua_loja(string grupo, string plataforma, string chave, string tipo)
        {
            var loja = new Loja();
            // Reflection without binding flags finds only public fields, so a row naming a field
            // that does not exist fails here with a NullReferenceException.
            var grupoId = (Guid)typeof(Settings).GetField(grupo).GetValue(null);
            var premio = loja.Premio("Vale R$ 20", 200, Settings.PremioCategoriaIdFixo, 20);
            var resgate = Resgate(loja, grupoId, premio);
            var integracao = resgate.Integracao;
            // With suffix g = "ab12cd34ef", the template "{sub}|{ak}" becomes
            // "sub-ab12cd34ef|ak-ab12cd34ef". The placeholders never overlap, so the order of the
            // Replace calls does not matter.
            var chaveLoja = chave.Replace("{ak}", integracao.ApiKey).Replace("{cs}", integracao.ChaveSeguranca)
                .Replace("{sub}", integracao.SubdominioParceiro).Replace("{dom}", integracao.Dominio);
            // The shop has to be registered before Resgatar runs, so the service's calls land in
            // the shop the assertions read back.
            PartnerStore.RegisterShop(plataforma, chaveLoja);
            // This seeds a customer whose Email matches the redemption, because for the credits
            // row the check looks for that email instead of a coupon code.
            if (plataforma == "TrayCorp")
                PartnerStore.Add(plataforma, chaveLoja, "customers", new Data.Partners.Ecommerce.TrayCorp.Models.CustomerModels { UsuarioId = 31, Email = resgate.Email });
            // Single throws on zero or several matches, so every group in the rows must map to
            // exactly one registered service.
            var servico = loja.Get<IEnumerable<IResgatarNoParceiroService>>().Single(x => x.GrupoParceiroId == grupoId);

            var log = servico.Resgatar(resgate, premio).Key;

            Assert.Equal(grupoId, log.PartnerGroupId);
            // 20m is the cupom value given to loja.Premio, and the document is the one Resgate
            // sets.
            Assert.Equal((premio.Id, 20m, "52998224725"), (log.AwardId, log.ValueCoupon, log.Document));
            // The whole list is serialized so that Contains works as a substring search, whatever
            // shape each record has.
            var registros = JsonConvert.SerializeObject(Registros(plataforma, chaveLoja, tipo));
            Assert.Contains(tipo == "credits" ? resgate.Email : log.Code, registros);
        }

        [Fact]
        public void Jet_entrega_um_cupom_do_estoque_de_cupons_da_loja()
        {
            var loja = new Loja();
            var premio = loja.Premio("Vale R$ 20", 200, Settings.PremioCategoriaIdFixo, 20);
            // The stock holds two active fixed coupons worth 10 and 20, and only the second
            // matches the 20 reward.
            var estoque = new List<CupomExternoPostgreSql>
            {
                new CupomExternoPostgreSql { Id = Guid.NewGuid(), MembroPaiId = loja.Id, Codigo = "jet-dez", Tipo = "fixo", Valor = 10, Ativo = true },
                new CupomExternoPostgreSql { Id = Guid.NewGuid(), MembroPaiId = loja.Id, Codigo = "jet-vinte", Tipo = "fixo", Valor = 20, Ativo = true }
            };
            var cupons = loja.Container.Repo<ICupomExternoRepository>();
            // The mock returns the first stock coupon whose owner, type, value, redeemed flag and
            // active flag equal the query's. This test passes only if the service's query carries
            // the reward's value of 20.
            cupons.Setup(r => r.Obter(It.IsAny<CupomExternoPostgreSql>())).Returns<CupomExternoPostgreSql>(q => estoque.FirstOrDefault(c =>
                c.MembroPaiId == q.MembroPaiId && c.Tipo == q.Tipo && c.Valor == q.Valor && c.Resgatado == q.Resgatado && c.Ativo == q.Ativo));
            var resgate = Resgate(loja, Settings.GrupoParceiroJetNeoId, premio);

            var log = loja.Get<IEnumerable<IResgatarNoParceiroService>>().Single(x => x.GrupoParceiroId == Settings.GrupoParceiroJetNeoId).Resgatar(resgate, premio).Key;

            // The stock code goes into both the log and the redemption's CodigoCupom, and
            // PartnerCouponId holds the stock row's Id as text.
            Assert.Equal(("jet-vinte", "jet-vinte", estoque[1].Id.ToString()), (log.Code, resgate.CodigoCupom, log.PartnerCouponId));
            Assert.Equal((true, premio.Id, "52998224725"), (estoque[1].Resgatado, estoque[1].PremioId, estoque[1].Documento));
            Assert.False(estoque[0].Resgatado);
            // The chosen row is changed in place and saved exactly once, while the 10 coupon stays
            // untouched.
            cupons.Verify(r => r.Atualizar(estoque[1]), Times.Once);
        }

        [Fact]
        public void Vtex_da_de_presente_o_sku_do_premio()
        {
            var loja = new Loja();
            // This is a product reward with value 0 and code "9001", which is then marked as a
            // gift with product code "55-9001".
            var premio = loja.Premio("Brinde", 200, Settings.PremioCategoriaIdProduto, 0, "9001");
            (premio.Presente, premio.CodigoProduto) = (true, "55-9001");
            // This holds the promotion that the CadastrarPromocao callback captures, so the gift
            // SKUs can be inspected after the call.
            Vtex.PromocaoAddModels enviada = null;
            var vtex = new Mock<IVtexParceiroService>();
            vtex.Setup(x => x.ObterProdutoPor(It.IsAny<Vtex.ConfiguracaoModel>())).Returns(new Vtex.ProdutoObjetoPorModels { ProductId = "55", ProductName = "Tênis" });
            vtex.Setup(x => x.CadastrarPromocao(It.IsAny<Vtex.ConfiguracaoModel>(), It.IsAny<Vtex.PromocaoAddModels>()))
                .Callback<Vtex.ConfiguracaoModel, Vtex.PromocaoAddModels>((_, p) => enviada = p).Returns(new Vtex.PromocaoModels { IdCalculatorConfiguration = "calc-1" });
            vtex.Setup(x => x.CadastrarCupom(It.IsAny<Vtex.ConfiguracaoModel>(), It.IsAny<Vtex.CupomAddModels>())).Returns(new Vtex.CupomModels { CouponCode = "LV1" });

            // The service is built directly rather than through the container, and the
            // IPromocaoVtexService mock keeps Moq's default empty returns.
            new ResgatarVtexService(vtex.Object, new Mock<IPromocaoVtexService>().Object).Resgatar(Resgate(loja, Settings.GrupoParceiroVtexId, premio), premio);

            // Serializing SkusGift to a JObject lets a JSON path check the first SKU id without
            // depending on its concrete type.
            Assert.Equal("9001", (string)JObject.FromObject(enviada.SkusGift).SelectToken("Products[0].SkuIds[0].SkuId"));
        }

        /// <summary>
        /// This builds a redemption whose points and value come from the reward. The random suffix
        /// gives every call its own email, coupon code and credentials, and so its own PartnerStore
        /// shop key.
        /// </summary>
        private static MotorDePontoPostgreSql Resgate(Loja loja, Guid grupoId, PremioPostgreSql premio)
        {
            // Format "N" yields 32 lowercase hex characters, and the first 10 of them are kept.
            var g = Guid.NewGuid().ToString("N").Substring(0, 10);
            return new MotorDePontoPostgreSql
            {
                MembroPaiId = loja.Id, Documento = "52998224725", Email = $"ana-{g}@lordavio.test", ResponsavelCadastro = "api",
                CodigoCupom = "LV" + g.ToUpper(), PremioId = premio.Id, Pontos = premio.Pontos, ValorConvertidoEmReais = premio.ValorCupom,
                Integracao = new IntegracaoPostgreSql
                {
                    Ativo = true, MembroPaiId = loja.Id, GrupoParceiroId = grupoId, Acumulativo = false, ApiKey = "ak-" + g,
                    ChaveSeguranca = "cs-" + g, SubdominioParceiro = "sub-" + g, Dominio = "dom-" + g, Usuario = "us-" + g, Senha = "pw-" + g
                }
            };
        }

        private static List<object> Registros(string plataforma, string chave, string tipo)
        {
            if (!tipo.Contains('*'))
                return PartnerStore.List<object>(plataforma, chave, tipo);

            // Splitting on '*' gives "promotions/" and "/coupons". Trimming the trailing slash
            // from the first part gives the parent collection, and the untrimmed first part
            // prefixes each child path.
            var partes = tipo.Split('*');
            return PartnerStore.List<object>(plataforma, chave, partes[0].TrimEnd('/'))
                .SelectMany(p => PartnerStore.List<object>(plataforma, chave, partes[0] + JObject.FromObject(p)["Id"] + partes[1]))
                .ToList();
        }
    }
}
