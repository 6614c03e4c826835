/*
 * Covers reversals, coupon-value refunds and the shop-credit ledger, each against a fresh Loja
 * whose in-memory ledger is seeded or filled by the services. Reversals are checked against the
 * member's balance, refunds for one entry per coupon, and credits for being marked credited or
 * reversed by key and then listed.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using System;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>Reversal of points (EstornoService through the façade), refund of a coupon's value, and the shop-credit ledger.</summary>
    public class EstornoDevolucaoTests
    {
        /// <summary>
        /// Digits-only, the form the ledger stores and Loja.Saldo filters on.
        /// </summary>
        private const string Documento = "52998224725";

        /// <summary>
        /// A reversal needs positive points no greater than the balance. A zero balance, zero
        /// points and 150 against 100 all fail; 40 against 100 succeeds and leaves 60.
        /// </summary>
        [Theory]
        [InlineData(0, 10, false)]
        [InlineData(100, 0, false)]
        [InlineData(100, 150, false)]
        [InlineData(100, 40, true)]
        public void Estorno_nao_passa_do_saldo_do_membro(decimal saldo, decimal pontos, bool estornado)
        {
            var loja = new Loja();
            // Seeds the balance as one ledger entry; Loja's pending-balance fake sums entries by
            // shop and document.
            loja.Extrato.Add(new MotorDePontoPostgreSql { MembroPaiId = loja.Id, Documento = Documento, Pontos = saldo, Chave = "compra" });
            var estorno = loja.Pedido(Documento);
            (estorno.Points, estorno.ShortDescription, estorno.ShopForSale) = (pontos, "Pedido 88 cancelado", SettingsEnum.LocalVenda.Admin);

            if (!estornado)
            {
                // Estornar is called directly, so its plain Exception reaches Assert.Throws
                // without reflection wrapping.
                var erro = Assert.Throws<Exception>(() => loja.Get<IMotorDePontoService>().Estornar(estorno));
                Assert.Equal("Desculpe, seu saldo é insuficiente para realizar este estorno.", erro.Message);
                Assert.Single(loja.Extrato);
                return;
            }

            Assert.Equal(40m, loja.Get<IMotorDePontoService>().Estornar(estorno).PontosGanhos);
            var lancamento = loja.Extrato.Last();
            // The reversal is written as a negative entry of the reversed amount, with Estorno as
            // both type and status.
            Assert.Equal((-40m, SettingsEnum.TipoPontucacao.Estorno, SettingsEnum.StatusPontuacao.Estorno), (lancamento.Pontos, lancamento.Tipo, lancamento.Status));
            Assert.Contains("Pedido 88 cancelado", lancamento.DescricaoLonga);
            Assert.Equal(60m, loja.Saldo(Documento));
        }

        [Fact]
        public void Estorno_que_valida_o_membro_recusa_quem_nao_e_membro()
        {
            var loja = new Loja();
            loja.Extrato.Add(new MotorDePontoPostgreSql { MembroPaiId = loja.Id, Documento = Documento, Pontos = 100, Chave = "compra" });
            // With validation on and no members registered, the reversal is refused even though
            // the balance of 100 covers the 10 points.
            var estorno = loja.Pedido(Documento);
            (estorno.Points, estorno.ValidMember) = (10, true);

            Assert.Equal("Nenhum registro encontrado.", Assert.Throws<Exception>(() => loja.Get<IMotorDePontoService>().Estornar(estorno)).Message);
        }

        [Fact]
        public void Devolucao_do_valor_de_um_cupom_e_lancada_uma_vez_por_cupom()
        {
            var loja = new Loja();
            var devolver = loja.Get<IDevolverValorService>();
            // Each refund uses the punctuated document and a fixed 80 points and varies only the
            // coupon.
            MotorDePontoViewModel Devolucao(string cupom)
            {
                var vm = loja.Pedido("529.982.247-25");
                (vm.Coupon, vm.Points, vm.WithReturn, vm.PartnerGroupId) = (cupom, 80, true, Settings.GrupoParceiroTrayCorpId);
                (vm.ShortDescription, vm.LongDescription) = ("Devolução do cupom " + cupom, "Cupom não utilizado");
                return vm;
            }

            Assert.True(devolver.Devolver(Devolucao("LV-AAA")).Sucesso);
            Assert.True(devolver.Devolver(Devolucao("LV-BBB")).Sucesso);
            // Repeating a coupon gives the duplicate message, so the ledger key depends on the
            // coupon. A null coupon fails validation and nothing is written.
            var repetida = devolver.Devolver(Devolucao("LV-AAA"));
            var semCupom = devolver.Devolver(Devolucao(null));

            Assert.Equal((false, "Registro já cadastrado."), (repetida.Sucesso, repetida.Mensagem));
            Assert.Equal("Campo obrigatório não informado: Cupom.", semCupom.Mensagem);
            // Only the two distinct coupons reach the ledger, in call order, stored with the
            // digits-only document.
            Assert.Equal(new[] { "LV-AAA", "LV-BBB" }, loja.Extrato.Select(x => x.Cupom));
            Assert.All(loja.Extrato, x => Assert.Equal((80m, SettingsEnum.TipoPontucacao.DevolverValor, Documento), (x.Pontos, x.Tipo, x.Documento)));
            // Each refund entry has a partner credit with the same Chave, in the same order.
            Assert.Equal(loja.Extrato.Select(x => x.Chave), loja.Creditos.Select(x => x.Chave));
        }

        [Fact]
        public void Credito_de_loja_e_creditado_ou_estornado_pela_chave()
        {
            var loja = new Loja();
            var creditos = loja.Get<IMotorDePontoCreditoService>();
            foreach (var chave in new[] { "resgate-1", "resgate-2" })
                creditos.Adicionar(new MotorDePontosCreditoViewModel { Key = chave, StoreId = loja.Id, Document = Documento, Points = -100, Credit = 10, Partner = Settings.GrupoParceiroTrayCorpId, Type = SettingsEnum.TipoPontucacao.Resgate, AccountManager = "api" });

            // Creditar and Estornar receive only the key, a flag and the person responsible, so
            // the stored row is found by Chave. The asserted Credito of 10 shows the original
            // values survive the update.
            creditos.Creditar(new MotorDePontosCreditoViewModel { Key = "resgate-1", Credited = true, AccountManager = "worker" });
            creditos.Estornar(new MotorDePontosCreditoViewModel { Key = "resgate-2", Reversed = true, AccountManager = "gerente" });

            var (creditado, estornado) = (loja.Creditos.Single(x => x.Chave == "resgate-1"), loja.Creditos.Single(x => x.Chave == "resgate-2"));
            Assert.Equal((true, false, "worker", 10m), (creditado.Creditado, creditado.Estornado, creditado.ResponsavelAlteracao, creditado.Credito));
            Assert.Equal((false, true, "gerente"), (estornado.Creditado, estornado.Estornado, estornado.ResponsavelAlteracao));
            Assert.NotNull(estornado.DataAlteracao);
            // Listar is stubbed only now, for this shop's credited and unreversed rows. The lambda
            // reads Creditos at call time, so it sees the updates above.
            loja.Container.Repo<IMotorDePontoCreditoRepository>().Setup(r => r.Listar(It.Is<MotorDePontoCreditoPostgreSql>(q => q.MembroPaiId == loja.Id && q.Creditado && !q.Estornado)))
                .Returns(() => loja.Creditos.Where(x => x.Creditado && !x.Estornado).ToList());
            // The query sets Credited and leaves Reversed false, so only resgate-1 is returned.
            Assert.Equal("resgate-1", Assert.Single(creditos.Listar(new MotorDePontosCreditoViewModel { StoreId = loja.Id, Credited = true })).Chave);
        }
    }
}
