/*
 * Exercises ResgatarPorParceiro end to end against the Loja fixture and the in-memory partner
 * store. Cenario seeds one member with a single ledger entry of the given balance. It also sets up
 * two active integrations (one redeeming as coupons, one as account credit) with their partner
 * shops and the records those need, and captures coupon logs and approval requests in lists. Each
 * test redeems through Cenario.Resgatar and checks the ledger debit and balance, the coupon in the
 * partner shop, the coupon log and the credit row, or, for refusals, that none of these appear.
 * The last test queues a redemption e-mail and checks the placeholders it fills.
 */
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.DisparoTemporario;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>
    /// Redeeming a prize through the façade's ResgatarPorParceiro: the redemption type is picked from the prize
    /// (IMotorDePontoTipoDeResgateService), the points are debited and the coupon, credit and coupon log are recorded.
    /// </summary>
    public class ResgateTests
    {
        /// <summary>
        /// Bare document of the scenario's only member.
        /// </summary>
        private const string Documento = "52998224725";

        private sealed class Cenario
        {
            public readonly Loja Loja = new Loja();
            public readonly List<PremioCupomLogPostgreSql> Cupons = new List<PremioCupomLogPostgreSql>();
            public readonly List<PremioAprovarPostgreSql> Aprovacoes = new List<PremioAprovarPostgreSql>();
            /// <summary>
            /// Unique per scenario; it marks the seeded entry and both integrations' credentials,
            /// so shops in PartnerStore stay apart between tests.
            /// </summary>
            public readonly string Chave = Guid.NewGuid().ToString("N");
            public IntegracaoPostgreSql Tray;
            public IntegracaoPostgreSql TrayCorp;

            public Cenario(decimal saldo)
            {
                Loja.Membro(Documento, "Ana Souza");
                // The only seeded entry; the refusal tests expect it to remain the only one.
                Loja.Extrato.Add(new MotorDePontoPostgreSql { MembroPaiId = Loja.Id, Documento = Documento, Pontos = saldo, Chave = "compra-" + Chave });
                Tray = Integracao(Settings.GrupoParceiroTrayId, "https://loja-" + Chave + ".tray.test/web_api", "code-" + Chave);
                TrayCorp = Integracao(Settings.GrupoParceiroTrayCorpId, null, "token-" + Chave);
                // The coupon shop is keyed as subdomain|ApiKey and the credit shop by ApiKey
                // alone; CuponsNaTray uses the same coupon-shop key.
                PartnerStore.RegisterShop("Tray", Tray.SubdominioParceiro + "|" + Tray.ApiKey);
                PartnerStore.RegisterShop("TrayCorp", TrayCorp.ApiKey);
                // A customer with the member's e-mail lets a credit be attached to that account.
                PartnerStore.Add("TrayCorp", TrayCorp.ApiKey, "customers", new Data.Partners.Ecommerce.TrayCorp.Models.CustomerModels { UsuarioId = 7, Email = Loja.Membros[0].Email });
                // Product 1234 matches the CodigoProduto that the coupon theory sets on its
                // prizes.
                PartnerStore.Add("Tray", Tray.SubdominioParceiro + "|" + Tray.ApiKey, "products", new ObjectProductModels { Product = new DataProductModels { Id = "1234", Name = "Caneca" } });
                // The integration lookup for this shop returns whichever of the two has the
                // requested partner group, or null.
                Loja.Container.Repo<IIntegracaoRepository>().Setup(r => r.Obter(It.Is<IntegracaoPostgreSql>(q => q.MembroPaiId == Loja.Id)))
                    .Returns<IntegracaoPostgreSql>(q => new[] { Tray, TrayCorp }.FirstOrDefault(i => i.GrupoParceiroId == q.GrupoParceiroId));
                // Coupon logs and approval requests are captured in the lists instead of being
                // stored.
                Loja.Container.Repo<IPremioCupomLogRepository>().Setup(r => r.Adicionar(It.IsAny<PremioCupomLogPostgreSql>())).Callback<PremioCupomLogPostgreSql>(Cupons.Add);
                Loja.Container.Repo<IPremioAprovarRepository>().Setup(r => r.Adicionar(It.IsAny<PremioAprovarPostgreSql>())).Callback<PremioAprovarPostgreSql>(Aprovacoes.Add);
            }

            private IntegracaoPostgreSql Integracao(Guid grupo, string subdominio, string apiKey)
                => new IntegracaoPostgreSql { Id = Guid.NewGuid(), Ativo = true, MembroPaiId = Loja.Id, GrupoParceiroId = grupo, SubdominioParceiro = subdominio, ApiKey = apiKey, Dominio = "https://loja.test" };

            public MotorDePontoResultPostgreSql Resgatar(PremioPostgreSql premio, Guid grupo, Action<MotorDePontoViewModel> ajuste = null)
            {
                var pedido = Loja.Pedido(Documento);
                pedido.Rules = null;
                // A null prize leaves AwardId null, which the cashback requests need.
                pedido.AwardId = premio?.Id;
                pedido.PartnerGroupId = grupo;
                pedido.ShopForSale = SettingsEnum.LocalVenda.ECommerce;
                // Lets a test set cashback fields before the call.
                ajuste?.Invoke(pedido);
                return Loja.Get<IMotorDePontoService>().ResgatarPorParceiro(pedido);
            }

            public List<ObjectCouponModels> CuponsNaTray() => PartnerStore.List<ObjectCouponModels>("Tray", Tray.SubdominioParceiro + "|" + Tray.ApiKey, "coupons");
        }

        /// <summary>
        /// Columns are the prize kind and the expected coupon type and value in the partner shop. A
        /// 12.5 prize becomes a fixed 12.5 coupon or a 12.5 percent coupon; free shipping becomes a
        /// 0.00 percent coupon, and a product prize a 100.00 percent coupon.
        /// </summary>
        [Theory]
        [InlineData("fixo", "$", "12.5")]
        [InlineData("porcentagem", "%", "12.5")]
        [InlineData("frete", "%", "0.00")]
        [InlineData("produto", "%", "100.00")]
        public void Resgate_de_cupom_debita_o_premio_e_cria_o_cupom_do_seu_tipo_na_loja(string tipo, string tipoCupom, string valorCupom)
        {
            var categoria = tipo switch
            {
                "fixo" => Settings.PremioCategoriaIdFixo,
                "porcentagem" => Settings.PremioCategoriaIdPorcentagem,
                "frete" => Settings.PremioCategoriaIdFreteGratis,
                _ => Settings.PremioCategoriaIdProduto
            };
            var cenario = new Cenario(500);
            var premio = cenario.Loja.Premio("Prêmio " + tipo, 200, categoria, 12.5m);
            // SKU matching the product seeded in the coupon shop.
            premio.CodigoProduto = "1234";

            var resultado = cenario.Resgatar(premio, Settings.GrupoParceiroTrayId);

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            // The success message includes the generated code.
            Assert.Contains((string)resultado.CodigoCupom, resultado.Mensagem);
            var debito = cenario.Loja.Extrato.Last();
            // The debit is the prize's 200 points, typed as a redemption and tagged with the prize
            // and the code.
            Assert.Equal((-200m, SettingsEnum.TipoPontucacao.Resgate, premio.Id, (string)resultado.CodigoCupom), (debito.Pontos, debito.Tipo, debito.PremioId, debito.CodigoCupom));
            // 500 − 200 = 300.
            Assert.Equal(300m, cenario.Loja.Saldo(Documento));
            // Exactly one coupon lands in the partner shop.
            var cupom = Assert.Single(cenario.CuponsNaTray()).DiscountCoupon;
            Assert.Equal(((string)resultado.CodigoCupom, tipoCupom, valorCupom), (cupom.code, cupom.type, cupom.value));
            Assert.Equal((string)resultado.CodigoCupom, Assert.Single(cenario.Cupons).Codigo);
            var credito = Assert.Single(cenario.Loja.Creditos);
            // The credit row shares the debit's key and records the points and the prize's money
            // value.
            Assert.Equal((debito.Chave, -200m, 12.5m), (credito.Chave, credito.Pontos, credito.Credito));
        }

        [Fact]
        public void Produto_sem_sku_vai_para_aprovacao_sem_debitar()
        {
            var cenario = new Cenario(500);
            // Manual product prize created without a coupon value.
            var premio = cenario.Loja.Premio("Camiseta", 150, Settings.PremioCategoriaIdProdutoManual);

            var resultado = cenario.Resgatar(premio, Settings.GrupoParceiroTrayId);

            Assert.Contains("Aguarde a aprovação", resultado.Mensagem);
            var aprovacao = Assert.Single(cenario.Aprovacoes);
            // The approval request is pending (Aprovado false) for this prize, member and partner
            // group.
            Assert.Equal((premio.Id, Documento, Settings.GrupoParceiroTrayId, false), (aprovacao.PremioId, aprovacao.Documento, aprovacao.ParceiroId, aprovacao.Aprovado));
            // No debit: the balance stays at the seeded 500.
            Assert.Equal(500m, cenario.Loja.Saldo(Documento));
            Assert.Empty(cenario.CuponsNaTray());
        }

        [Fact]
        public void Cashback_cria_o_premio_do_valor_pedido_e_credita_a_conta_corrente_na_traycorp()
        {
            var cenario = new Cenario(500);
            // Limits of 5 to 100 admit the 30 requested.
            cenario.Loja.Regras.PontosMaisDinheiro.ValorMinimo = 5;
            cenario.Loja.Regras.PontosMaisDinheiro.ValorMaximo = 100;

            // Cashback request for 300 points with no prize.
            var resultado = cenario.Resgatar(null, Settings.GrupoParceiroTrayCorpId, p => { p.Cashback = true; p.Points = 300; });

            Assert.True(resultado.Sucesso, resultado.Mensagem);
            var premio = Assert.Single(cenario.Loja.Premios);
            // A cashback prize is created for the request: 300 points worth 30 in money.
            Assert.Equal((Settings.PremioCategoriaIdCashback, 300m, 30m), (premio.PremioCategoriaId, premio.Pontos, premio.ValorCupom));
            // 500 − 300 = 200.
            Assert.Equal(200m, cenario.Loja.Saldo(Documento));
            var credito = Assert.Single(PartnerStore.List<object>("TrayCorp", cenario.TrayCorp.ApiKey, "credits"));
            // The credit in the partner shop carries the money value of 30.
            Assert.Contains("\"valor\":30.0", JsonConvert.SerializeObject(credito));
        }

        /// <summary>
        /// Each case breaks one condition: a balance of 150 below the 200-point prize, an inactive
        /// prize, no members, or a cashback of 300 points (30 in money) over the maximum of 20 set
        /// below.
        /// </summary>
        [Theory]
        [InlineData("saldo", "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio")]
        [InlineData("inativo", "No prizes found.")]
        [InlineData("membro", "No customers found.")]
        [InlineData("cashback acima do máximo", "Desculpe, o valor solicitado é superior ao valor máximo.")]
        public void Resgate_recusado_nao_debita_nem_cria_cupom(string caso, string mensagem)
        {
            var cenario = new Cenario(caso == "saldo" ? 150 : 500);
            var premio = cenario.Loja.Premio("Vale", 200, Settings.PremioCategoriaIdFixo, 20);
            premio.Ativo = caso != "inativo";
            if (caso == "membro")
                cenario.Loja.Membros.Clear();
            // Set for every case, but only the cashback case reaches the limit.
            cenario.Loja.Regras.PontosMaisDinheiro.ValorMaximo = 20;

            var erro = Assert.Throws<Exception>(() => caso.StartsWith("cashback")
                ? cenario.Resgatar(null, Settings.GrupoParceiroTrayCorpId, p => { p.Cashback = true; p.Points = 300; })
                : cenario.Resgatar(premio, Settings.GrupoParceiroTrayId));

            Assert.StartsWith(mensagem, erro.Message);
            // Only the seeded entry remains, so nothing was debited.
            Assert.Single(cenario.Loja.Extrato);
            Assert.Empty(cenario.CuponsNaTray());
        }

        [Fact]
        public void Email_de_resgate_entra_na_fila_de_disparo_com_o_premio_e_o_cupom()
        {
            var cenario = new Cenario(500);
            var disparos = new List<DisparoTemporarioPostgreSql>();
            // Captures queued redemption e-mails.
            cenario.Loja.Container.Repo<IDisparoTemporarioResgateRepository>().Setup(r => r.Adicionar(It.IsAny<DisparoTemporarioPostgreSql>())).Callback<DisparoTemporarioPostgreSql>(disparos.Add);
            var membro = cenario.Loja.Membros[0];
            membro.Senha = null;
            // The internal service registered for the redemption type is the one that prepares the
            // redemption e-mail.
            var resgate = cenario.Loja.Get<IEnumerable<IMotorDePontoInternoService>>().Single(x => x.Tipo == SettingsEnum.TipoPontucacao.Resgate);

            resgate.PrepararEmailDeResgate(new PreparaEmailViewModel
            {
                Saldo = new SaldoPreparaEmailViewModel(),
                Resgate = new ResgatePreparaEmailViewModel
                {
                    Loja = new LojaPostgreSql { Id = cenario.Loja.Id, RazaoSocial = "Loja da Ana", Email = "Contato@Loja.test" },
                    Template = new TemplateEmailPostgreSql { Ativo = true, Titulo = "%nome%, seu prêmio chegou", Html = "<p>%html%</p>", Conteudo = "Olá %nome%! %premio% - %cupom-premio%" },
                    Regra = new RegrasPostgreSql { Regras = new RegrasFidelidadePostgreSql { Customizacao = new RegrasCustomizacaoFidelidadePostgreSql { NomePrograma = "Clube" } } },
                    Premio = cenario.Loja.Premio("Vale R$ 20", 200, Settings.PremioCategoriaIdFixo, 20),
                    Cupom = "LV-CUPOM-20",
                    ResponsavelCadastro = "worker",
                    Integracao = cenario.Tray,
                    Membro = membro
                }
            });

            var disparo = Assert.Single(disparos);
            // Queued for this shop and member with the redemption e-mail type, and not yet sent.
            Assert.Equal((cenario.Loja.Id, Documento, (int)SettingsEnum.TipoEmail.Resgate, false), (disparo.MembroPaiId, disparo.Documento, disparo.Tipo, disparo.Enviado));
            var email = JsonConvert.DeserializeObject<Dictionary<string, object>>(disparo.Template);
            // %nome% is replaced with the member's first name.
            Assert.Equal("Ana, seu prêmio chegou", email["Subject"]);
            Assert.Equal(membro.Email, email["To"]);
            // %premio% and %cupom-premio% expand to the labelled prize name and coupon code.
            Assert.Contains("Olá Ana! <strong>Prêmio:</strong> Vale R$ 20 - <strong>Código do cupom:</strong> LV-CUPOM-20", (string)email["Body"]);
        }
    }
}
