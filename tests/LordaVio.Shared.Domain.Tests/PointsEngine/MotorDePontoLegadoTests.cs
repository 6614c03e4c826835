/*
 * Exercises the older points engine taken from the test container, with its SQL ledger repository,
 * Mongo member repository and prize repository replaced by Moq setups. The Legado fixture sends
 * every ledger write into an in-memory list and answers balance queries by summing that list. Each
 * test can therefore seed entries, drive the engine, and then inspect both the returned results
 * and the exact entries written. The tests cover a full earn, redeem and reverse sequence,
 * refusals that must leave the ledger untouched, and converting a point balance into money under
 * minimum and maximum limits.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using Premio = LordaVio.Shared.Domain.Entities.SqlServer.Premio;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>The legacy engine (Interfaces.Services.IMotorDePontoService, SQL Server/Mongo generation).</summary>
    public class MotorDePontoLegadoTests
    {
        /// <summary>
        /// Bare document that the member lookup matches; Pedido sends the same digits with
        /// punctuation, so the tests rely on the engine treating both forms alike.
        /// </summary>
        private const string Documento = "52998224725";
        /// <summary>
        /// Company document attached to the member; in the first test, entries stored under it
        /// count toward the person's balance.
        /// </summary>
        private const string Cnpj = "11222333000181";

        private sealed class Legado
        {
            public readonly Guid Loja = Guid.NewGuid();
            public readonly Container Container = new Container();
            /// <summary>
            /// Holds every entry passed to the SQL repository's Adicionar, in call order, after any
            /// entries a test seeds directly.
            /// </summary>
            public readonly List<MotorDePonto> Lancamentos = new List<MotorDePonto>();
            public readonly Premio Premio;
            public IMotorDePontoService Motor => Container.Get<IMotorDePontoService>();

            public Legado()
            {
                // The prize costs 120 points, which is more than the 50 seeded in the refusal
                // test, so that redemption fails.
                Premio = new Premio { Id = Guid.NewGuid(), MembroPaiId = Loja, Nome = "Vale compras", Pontos = 120 };
                var motor = Container.Repo<Interfaces.Repositories.Sql.IMotorDePontoRepository>();
                motor.Setup(r => r.Adicionar(It.IsAny<MotorDePonto>())).Callback<MotorDePonto>(Lancamentos.Add).Returns(1);
                // The balance sums the list entries with the same shop and the exact same document
                // string. A query for the person therefore misses entries stored under the company
                // document unless the engine also queries that document.
                motor.Setup(r => r.Saldo(It.IsAny<MotorDePonto>())).Returns<MotorDePonto>(q => Lancamentos.Where(x => x.MembroPaiId == q.MembroPaiId && x.Documento == q.Documento).Sum(x => x.Pontos));
                // The member is found only when the queried Document equals the bare constant.
                Container.Repo<Interfaces.Repositories.Mongo.IMembroClienteRepository>().Setup(r => r.Obter(It.Is<MembroCliente>(q => q.Document == Documento)))
                    .Returns(new MembroCliente { Id = Guid.NewGuid().ToString(), StoreId = Loja.ToString(), Document = Documento, Firstname = "Ana", CnpjCompany = Cnpj, Email = "ana@lordavio.test", Password = "x", Active = true });
                Container.Repo<Interfaces.Repositories.Sql.IPremioRepository>().Setup(r => r.Obter(Premio.Id)).Returns(Premio);
            }

            /// <summary>
            /// Every request comes from the same shop with the punctuated document; valor defaults
            /// to 0 for redemptions and reversals.
            /// </summary>
            public MotorDePonto Pedido(decimal valor = 0) => new MotorDePonto { MembroPaiId = Loja, Documento = "529.982.247-25", ResponsavelCadastro = "api", ValorReais = valor };
        }

        [Fact]
        public void Pontua_soma_o_saldo_da_pessoa_e_da_empresa_resgata_e_estorna()
        {
            var legado = new Legado();
            // Seeds 100 points under the company document before any engine call.
            legado.Lancamentos.Add(new MotorDePonto { MembroPaiId = legado.Loja, Documento = Cnpj, Pontos = 100 });
            var compra = legado.Pedido(250.90m);
            (compra.Parceiro, compra.LocalVenda) = (SettingsEnum.Parceiros.Tray, SettingsEnum.LocalVenda.ECommerce);
            // Sale detail as JSON; its id later appears inside the purchase entry's key.
            compra.DetalheVenda = """{"id":"10440","status":"A ENVIAR","customer_id":"77","partial_total":"250.90","total":"259.90"}""";
            // One real earns one point, so 250.90 yields 250 points, with the fraction dropped as
            // the ledger assertion shows.
            compra.Configuracao = new ConfiguracoesParaPontuarPorCompra { DinheiroPonto = true, ValorReal = 1, ValorPonto = 1 };

            Assert.Equal(30m, legado.Motor.PontuarPorCadastro(legado.Pedido(30)).PontosGanhos);
            // 380 = 100 company points + 30 registration points + 250 purchase points.
            Assert.Equal(380m, legado.Motor.PontuarPorCompra(compra).SaldoDePontoAtual);
            var resgate = legado.Pedido();
            (resgate.PremioId, resgate.CodigoCupom) = (legado.Premio.Id, "LV-120");
            var resgatado = legado.Motor.Resgatar(resgate);
            var estorno = legado.Pedido();
            (estorno.Pontos, estorno.DescricaoCurta) = (60, "Pedido 10440 devolvido");
            legado.Motor.Estornar(estorno);

            // The redemption debits the prize's 120 points: 380 − 120 = 260.
            Assert.Equal((-120m, 260m), (resgatado.PontosGanhos, resgatado.SaldoDePontoAtual));
            // The reversal of 60 is stored as −60: 260 − 60 = 200.
            Assert.Equal(200m, legado.Motor.Saldo(legado.Loja, "529.982.247-25").SaldoDePontoAtual);
            // The seeded entry comes first, then one entry per engine call in call order.
            Assert.Equal(new[] { 100m, 30m, 250m, -120m, -60m }, legado.Lancamentos.Select(x => x.Pontos));
            Assert.Equal(new[] { SettingsEnum.TipoPontucacao.Cadastro, SettingsEnum.TipoPontucacao.Compra, SettingsEnum.TipoPontucacao.Resgate, SettingsEnum.TipoPontucacao.Estorno },
                legado.Lancamentos.Skip(1).Select(x => x.Tipo));
            // The purchase key is Base64 text that decodes to JSON carrying the sale id as saleId.
            Assert.Contains("\"saleId\":\"10440\"", legado.Lancamentos[2].Chave.Base64ToString());
            // The redemption entry takes the prize name as its short description.
            Assert.Equal("Vale compras", legado.Lancamentos[3].DescricaoCurta);
        }

        [Theory]
        [InlineData("compra", "Desculpe, campanha não configurada.")]
        [InlineData("resgate", "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio")]
        [InlineData("pesquisa", "Você já respondeu a esta pergunta, por favor aguarde um novo período.")]
        public void Pontuacao_ou_resgate_recusado_nao_lanca(string caso, string mensagem)
        {
            var legado = new Legado();
            // 50 points is less than the prize's 120, so the redemption case must fail.
            legado.Lancamentos.Add(new MotorDePonto { MembroPaiId = legado.Loja, Documento = Documento, Pontos = 50 });
            // Survey question worth 10 points that may be answered once per 30-day period.
            legado.Container.Repo<IPerguntaNpsRepository>().Setup(r => r.ListarPor(legado.Loja)).Returns(new PerguntaNps { Pontos = 10, Periodo = 30 });
            // The last survey score was 10 days ago, inside the 30-day period, so another answer
            // is refused.
            legado.Container.Repo<Interfaces.Repositories.Sql.IMotorDePontoRepository>().Setup(r => r.UltimaPontuacaoPor(It.Is<MotorDePonto>(q => q.Tipo == SettingsEnum.TipoPontucacao.Pesquisa)))
                .Returns(new MotorDePonto { Chave = "nps", DataCadastro = Util.DataHoraBrasilia.AddDays(-10) });
            // One request drives all three cases; it carries no Configuracao, which is why the
            // purchase case reports an unconfigured campaign.
            var pedido = legado.Pedido(20);
            (pedido.PremioId, pedido.RespostaId) = (legado.Premio.Id, "resposta-9");

            var resultado = caso switch
            {
                "compra" => legado.Motor.PontuarPorCompra(pedido),
                "resgate" => legado.Motor.Resgatar(pedido),
                _ => legado.Motor.PontuarPorPesquisa(pedido)
            };

            Assert.Equal((false, mensagem), (resultado.Sucesso, resultado.Mensagem));
            // Only the seeded entry remains, so a refusal writes nothing.
            Assert.Single(legado.Lancamentos);
        }

        /// <summary>
        /// Columns are minimum, maximum, expected money and points needed; null means the call is
        /// expected to throw.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 38, 380)]
        [InlineData(0, 19, 19, 190)]
        [InlineData(50, 0, null, null)]
        public void Saldo_em_reais_segue_a_conversao_e_os_limites_do_checkout(decimal minimo, decimal maximo, int? reais, int? pontos)
        {
            var legado = new Legado();
            // 380 points at a 10 percent conversion give 38 in money.
            legado.Lancamentos.Add(new MotorDePonto { MembroPaiId = legado.Loja, Documento = Documento, Pontos = 380 });
            // A maximum of 0 leaves the amount uncapped (the first row gives 38). A maximum of 19
            // caps it at 19, needing 190 points. A minimum of 50 exceeds the 38 available, so the
            // call throws.
            legado.Container.Repo<IPontosMaisDinheiroCheckoutRepository>().Setup(r => r.ListarPor(legado.Loja))
                .Returns(new PontosMaisDinheiroCheckout { PorcentagemConversao = 10, ValorMinimo = minimo, ValorMaximo = maximo });

            if (reais == null)
            {
                Assert.StartsWith("Desculpe, seu saldo é insuficiente", Assert.Throws<Exception>(() => legado.Motor.SaldoEmReaisDisponivelParaResgate(legado.Loja, Documento)).Message);
                return;
            }

            // The success rows query with the punctuated document and still find the entry seeded
            // under the bare one.
            var saldo = legado.Motor.SaldoEmReaisDisponivelParaResgate(legado.Loja, "529.982.247-25");
            Assert.Equal(((decimal)reais, (decimal)pontos), ((decimal)saldo.SaldoEmDinheiroDisponivel, (decimal)saldo.PontosNecessarios));
        }
    }
}
