/*
 * Drives IMotorDePontoService through a fresh Loja per test and checks the ledger entry and
 * partner credit each event leaves behind. Evento fills only the fields a given event reads, on
 * top of Loja.Pedido, and Pontuar invokes the interface method named by the same string, so one
 * theory covers every event type. Other tests switch rules off, demand member validation, repeat a
 * welcome credit, change the referral count or change the purchase scoring rules, then call the
 * same two helpers.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>Crediting each event type (IMotorDePontoInternoService keyed by Tipo), reached through the façade.</summary>
    public class CreditoPorTipoTests
    {
        /// <summary>
        /// Sent with punctuation; the ledger assertions expect the digits-only form 52998224725, so
        /// the service strips it before storing.
        /// </summary>
        private const string Documento = "529.982.247-25";

        /// <summary>
        /// Starts from Loja.Pedido and adds only what each event method reads; a name without a
        /// case, such as Cadastro, gets just the shared fields.
        /// </summary>
        private static MotorDePontoViewModel Evento(Loja loja, string metodo)
        {
            var vm = loja.Pedido(Documento);
            vm.PartnerGroupId = Settings.GrupoParceiroTrayCorpId;
            vm.WithReturn = true;
            vm.ShortDescription = "Evento " + metodo;
            switch (metodo)
            {
                case "Aniversario":
                    vm.Birthday = new DateTime(1990, 3, 14);
                    break;
                case "Compra":
                    // With Loja's default of one point per real spent, 180.90 yields the 180
                    // points asserted below, so the fraction is dropped on this path.
                    vm.RealValue = 180.90m;
                    vm.Partner = SettingsEnum.Parceiros.Interno;
                    break;
                case "EnvioDeCupom":
                    vm.OtherId = Guid.NewGuid();
                    vm.Coupon = "BEMVINDO10";
                    break;
                case "EnvioDeFoto":
                case "EnvioDeDepoimento":
                    vm.OtherId = Guid.NewGuid();
                    break;
                case "Indicacao":
                    vm.GivenIndication = "amiga@lordavio.test";
                    vm.OrderId = "PED-77";
                    // With the default count of zero referrals, the Total 0 band pays 40. The
                    // inactive Total 6 band must be skipped, which the nine-referral test checks.
                    vm.IndicatorStore = new LojaIndicacaoPostgreSql
                    {
                        Ativo = true,
                        Resultado = new ConfiguracaoLojaIndicacaoPostgreSql
                        {
                            Range = new List<RangeLojaIndicacaoPostgreSql>
                            {
                                new RangeLojaIndicacaoPostgreSql { Ativo = true, Total = 0, Pontos = 40 },
                                new RangeLojaIndicacaoPostgreSql { Ativo = true, Total = 3, Pontos = 60 },
                                new RangeLojaIndicacaoPostgreSql { Ativo = false, Total = 6, Pontos = 500 }
                            }
                        }
                    };
                    break;
                case "QuemIndico":
                    vm.GivenIndication = "amigo@lordavio.test";
                    vm.Points = 35;
                    // QuemIndico reads the shop's referral setup from the repository rather than
                    // the view model, and the matcher answers only for this shop's Id; the
                    // credited amount comes from vm.Points.
                    loja.Container.Repo<ILojaIndicacaoRepository>().Setup(r => r.Obter(It.Is<LojaIndicacaoPostgreSql>(q => q.MembroPaiId == loja.Id)))
                        .Returns(new LojaIndicacaoPostgreSql { MembroPaiId = loja.Id, Ativo = true });
                    break;
                case "Pesquisa":
                    vm.AnswerId = "resposta-81";
                    // Only the active quiz entry counts, so the credit is 12 rather than 5.
                    vm.QuestionStore = new LojaQuizPostgreSql
                    {
                        Ativo = true,
                        Resultado = new List<ConfiguracaoLojaQuizPostgreSql>
                        {
                            new ConfiguracaoLojaQuizPostgreSql { Ativo = false, Pontos = 5 },
                            new ConfiguracaoLojaQuizPostgreSql { Ativo = true, Pontos = 12 }
                        }
                    };
                    break;
            }
            return vm;
        }

        /// <summary>
        /// Type.GetMethod finds the interface method by its exact name, so each metodo string must
        /// match a method of IMotorDePontoService. An exception thrown inside reaches the caller
        /// wrapped in TargetInvocationException, so methods expected to throw are called directly
        /// instead.
        /// </summary>
        private static MotorDePontoResultPostgreSql Pontuar(Loja loja, string metodo, MotorDePontoViewModel vm)
            => (MotorDePontoResultPostgreSql)typeof(IMotorDePontoService).GetMethod(metodo).Invoke(loja.Get<IMotorDePontoService>(), new object[] { vm });

        /// <summary>
        /// QuemIndico is the only row expected to be recorded unapproved; every other event is
        /// approved at once.
        /// </summary>
        [Theory]
        [InlineData("Cadastro", SettingsEnum.TipoPontucacao.Cadastro, 50, true)]
        [InlineData("Aniversario", SettingsEnum.TipoPontucacao.Aniversario, 30, true)]
        [InlineData("Compra", SettingsEnum.TipoPontucacao.Compra, 180, true)]
        [InlineData("EnvioDeCupom", SettingsEnum.TipoPontucacao.Cupom, 15, true)]
        [InlineData("Indicacao", SettingsEnum.TipoPontucacao.Indicacao, 40, true)]
        [InlineData("QuemIndico", SettingsEnum.TipoPontucacao.QuemIndicou, 35, false)]
        [InlineData("Pesquisa", SettingsEnum.TipoPontucacao.Pesquisa, 12, true)]
        [InlineData("EnvioDeFoto", SettingsEnum.TipoPontucacao.Foto, 20, true)]
        [InlineData("EnvioDeDepoimento", SettingsEnum.TipoPontucacao.Depoimento, 25, true)]
        public void Cada_evento_credita_os_pontos_da_sua_regra_e_o_credito_no_parceiro(string metodo, SettingsEnum.TipoPontucacao tipo, decimal pontos, bool aprovado)
        {
            var loja = new Loja();

            var resultado = Pontuar(loja, metodo, Evento(loja, metodo));

            // The service message is used as the failure text, so a refusal shows its reason.
            Assert.True(resultado.Sucesso, resultado.Mensagem);
            Assert.Equal(pontos, resultado.PontosGanhos);
            var lancamento = Assert.Single(loja.Extrato);
            Assert.Equal((tipo, pontos, aprovado, "52998224725"), (lancamento.Tipo, lancamento.Pontos, lancamento.Aprovado, lancamento.Documento));
            // PorcentagemDeConversao is 10 in Loja, so, for example, 50 points convert to 5 reais.
            Assert.Equal(pontos / 10, lancamento.ValorConvertidoEmReais);
            Assert.False(string.IsNullOrWhiteSpace(lancamento.DescricaoLonga));
            var credito = Assert.Single(loja.Creditos);
            // The partner credit reuses the ledger entry's Chave and carries the partner group set
            // in Evento.
            Assert.Equal((lancamento.Chave, pontos / 10, Settings.GrupoParceiroTrayCorpId), (credito.Chave, credito.Credito, credito.Parceiro));
        }

        [Theory]
        [InlineData("Cadastro", "Regra para bem-vindo não configurada.")]
        [InlineData("Aniversario", "Regra para aniversário não configurada.")]
        [InlineData("EnvioDeCupom", "Regra para cupom não configurada.")]
        [InlineData("EnvioDeFoto", "Regra para foto não configurada.")]
        [InlineData("EnvioDeDepoimento", "Regra para depoimento não configurada.")]
        [InlineData("Indicacao", "Regra para indicação não configurada.")]
        [InlineData("QuemIndico", "Regra para indicação não configurada.")]
        [InlineData("Pesquisa", "Regra para pesquisa não configurada.")]
        public void Evento_sem_regra_ativa_nao_credita(string metodo, string mensagem)
        {
            var loja = new Loja();
            var vm = Evento(loja, metodo);
            // Regras is serialized again on every rules lookup, so flags changed after Loja is
            // built still reach the service. ToList copies only the list; the rule objects
            // themselves are changed.
            loja.Regras.PontosExtra.ToList().ForEach(x => x.Ativo = false);
            loja.Regras.Gamificacao.Clear();
            vm.IndicatorStore = null;
            vm.QuestionStore = null;
            // Reset drops the QuemIndico setup added by Evento, so no referral configuration is
            // found.
            loja.Container.Repo<ILojaIndicacaoRepository>().Reset();

            var resultado = Pontuar(loja, metodo, vm);

            Assert.False(resultado.Sucesso);
            Assert.Equal(mensagem, resultado.Mensagem);
            Assert.Empty(loja.Extrato);
        }

        [Theory]
        [InlineData("Aniversario", "Nenhum registro encontrado.")]
        [InlineData("Compra", "Membro não encontrado")]
        public void Evento_que_valida_o_membro_recusa_quem_nao_e_membro(string metodo, string mensagem)
        {
            var loja = new Loja();
            var vm = Evento(loja, metodo);
            // With validation on and Membros empty, no member matches. The two methods report this
            // with different messages, and neither writes to the ledger.
            vm.ValidMember = true;

            Assert.Equal(mensagem, Pontuar(loja, metodo, vm).Mensagem);
            Assert.Empty(loja.Extrato);
        }

        [Fact]
        public void O_mesmo_bem_vindo_nao_e_creditado_duas_vezes()
        {
            var loja = new Loja();
            // Both welcome calls resolve to one Chave, and a Chave already in the Loja ledger is
            // refused, so the ledger keeps a single entry.
            Pontuar(loja, "Cadastro", Evento(loja, "Cadastro"));

            var segundo = Pontuar(loja, "Cadastro", Evento(loja, "Cadastro"));

            Assert.False(segundo.Sucesso);
            Assert.Equal("Registro já cadastrado.", segundo.Mensagem);
            Assert.Single(loja.Extrato);
        }

        [Theory]
        [InlineData(9, 60)]
        public void Indicacao_paga_a_faixa_do_total_de_indicacoes_do_membro(long indicacoes, decimal pontos)
        {
            var loja = new Loja();
            // The stub matches only the digits-only document and this shop. With nine referrals,
            // the inactive Total 6 band is ignored and the highest active band at or below nine,
            // Total 3, pays 60.
            loja.Container.Repo<IMotorDePontoRepository>().Setup(r => r.TotalIndicacoes(It.Is<MotorDePontoPostgreSql>(q => q.Documento == "52998224725" && q.MembroPaiId == loja.Id)))
                .Returns(indicacoes);

            Assert.Equal(pontos, Pontuar(loja, "Indicacao", Evento(loja, "Indicacao")).PontosGanhos);
        }

        /// <summary>
        /// All rows score a 180.90 purchase. The first row gives 180.90 / 2 × 3 = 271.35, recorded
        /// as 271. The doubling rows fit the first 100 at valorReal per valorPonto plus the excess
        /// at pontoNoDobro per real: 100 / 2 × 1 + 80.90 × 2 = 211.80, recorded as 211.
        /// </summary>
        [Theory]
        [InlineData(true, 2, 3, 0, 0, false, 271)]
        [InlineData(false, 1, 1, 100, 2, false, 261)]
        [InlineData(false, 2, 1, 100, 2, false, 211)]
        [InlineData(true, 1, 1, 0, 0, true, 54.27)]
        public void Compra_calcula_os_pontos_pelo_valor_pelo_dobro_ou_pelo_meio_de_pagamento(
            bool porValor, decimal valorReal, decimal valorPonto, decimal dobroAcimaDe, decimal pontoNoDobro, bool pix, decimal pontos)
        {
            var loja = new Loja();
            loja.Regras.PontuarBaseadoEmValor = porValor;
            loja.Regras.PontuarBaseadoEmValorValorReal = valorReal;
            loja.Regras.PontuarBaseadoEmValorValorPonto = valorPonto;
            loja.Regras.PontuarBaseadoEmValorComDobroValorReal = dobroAcimaDe;
            loja.Regras.PontuarBaseadoEmValorComDobroValorPonto = pontoNoDobro;
            // An active Pix rule of 3 points per 10 reais replaces the value-based result for Pix
            // payments: 180.90 / 10 × 3 = 54.27, kept with its decimals. Boleto has no rule and
            // keeps the value-based points.
            loja.Regras.MetodoDePagamento = new List<RegrasMeioDePagamentoFidelidadePostgreSql>
            {
                new RegrasMeioDePagamentoFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontuacaoExtra.Pix, ValorReais = 10, ValorPonto = 3, Ativo = true }
            };
            var vm = Evento(loja, "Compra");
            vm.PaymentType = pix ? SettingsEnum.TipoPontuacaoExtra.Pix : SettingsEnum.TipoPontuacaoExtra.Boleto;

            Pontuar(loja, "Compra", vm);

            Assert.Equal(pontos, Assert.Single(loja.Extrato).Pontos);
        }
    }
}
