/*
 * Checks the points service's balance and statement for one member of a test store whose statement
 * holds three entries: a 50-point sign-up credit, a 420-point purchase credit and a 150-point
 * redemption debit that is not approved. Every test builds its store through ComExtrato, adjusts
 * the store rules or repository mocks where needed, resolves IMotorDePontoSaldoService from the
 * store's container and asserts on the returned view model. The store, its container and its
 * repository mocks come from the Support helpers.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>A member's balance (with level) and statement (IMotorDePontoSaldoService).</summary>
    public class SaldoExtratoTests
    {
        private const string Documento = "52998224725";

        /// <summary>
        /// Builds the shared fixture: one member plus three statement entries. All entries share
        /// the same registration time and partner, and each gets a fresh key so no two entries
        /// collide.
        /// </summary>
        private static Loja ComExtrato()
        {
            var loja = new Loja();
            loja.Membro(Documento, "Ana Souza");
            void Lancar(decimal pontos, SettingsEnum.TipoPontucacao tipo, SettingsEnum.StatusPontuacao status, bool aprovado)
                => loja.Extrato.Add(new MotorDePontoPostgreSql
                {
                    MembroPaiId = loja.Id, Documento = Documento, Pontos = pontos, Tipo = tipo, Status = status, Aprovado = aprovado,
                    Chave = Guid.NewGuid().ToString(), DataCadastro = new DateTime(2024, 3, 9, 14, 5, 0), Parceiro = SettingsEnum.Parceiros.Tray
                });
            Lancar(50, SettingsEnum.TipoPontucacao.Cadastro, SettingsEnum.StatusPontuacao.Credito, true);
            Lancar(420, SettingsEnum.TipoPontucacao.Compra, SettingsEnum.StatusPontuacao.Credito, true);
            // This debit is not approved, yet the balance tests still expect 50 + 420 - 150 = 320,
            // so pending debits count toward the balance.
            Lancar(-150, SettingsEnum.TipoPontucacao.Resgate, SettingsEnum.StatusPontuacao.Debito, false);
            return loja;
        }

        [Theory]
        [InlineData(true, "Ouro", 3)]
        [InlineData(false, "Bronze", 1)]
        public void Saldo_traz_os_pontos_o_dinheiro_e_o_nivel_do_membro(bool temNivel, string nivel, int ordem)
        {
            var loja = ComExtrato();
            loja.Regras.Customizacao = new RegrasCustomizacaoFidelidadePostgreSql { NomePontos = "moedas" };
            var nivelMembro = new NivelMembroPostgreSql { MembroPaiId = loja.Id, Documento = Documento, Ativo = true };
            nivelMembro.PreencherConfiguracao(new ConfiguracaoNivelClientePostgreSql { Descricao = "Ouro", Ordem = 3, Pontos = 300 });
            // The member-level mock matches only the unformatted document and the store id. It
            // returns a level only in the first case, so the second case must fall back to the
            // shop's level 1 below.
            loja.Container.Repo<INivelMembroRepository>().Setup(r => r.Obter(It.Is<NivelMembroPostgreSql>(q => q.Documento == Documento && q.MembroPaiId == loja.Id)))
                .Returns(temNivel ? nivelMembro : null);
            loja.Container.Repo<ILojaNivelRepository>().Setup(r => r.Obter(It.Is<LojaNivelPostgreSql>(q => q.MembroPaiId == loja.Id && q.Nivel == 1)))
                .Returns(new LojaNivelPostgreSql { MembroPaiId = loja.Id, Nivel = 1, Nome = "Bronze", Pontos = 0, Ativo = true });

            // The document is sent formatted, and the mocks match its bare digits, so the service
            // must strip the punctuation before querying.
            var saldo = loja.Get<IMotorDePontoSaldoService>().ObterSaldo(new MotorDePontoViewModel { StoreId = loja.Id, Document = "529.982.247-25", LevelValid = true, ValidMember = true });

            // The 320-point balance is expected to be worth 32 in money, and the point name comes
            // from the store customisation set above.
            Assert.Equal((320m, 32m, "moedas", "Ana Souza"), (saldo.SaldoDePontoAtual, (decimal)saldo.SaldoEmDinheiroDisponivel, saldo.NomePontos, saldo.Membro.Nome));
            Assert.Equal((nivel, ordem), (saldo.Membro.Nivel, saldo.Membro.OrdemNivel));
        }

        [Fact]
        public void Saldo_pelo_email_do_membro()
        {
            var loja = ComExtrato();

            // The lookup goes by the member's e-mail in upper case, so matching by e-mail must
            // ignore case and still resolve to the member's document.
            var saldo = loja.Get<IMotorDePontoSaldoService>().ObterSaldo(new MotorDePontoViewModel { StoreId = loja.Id, Document = loja.Membros[0].Email.ToUpper() });

            Assert.Equal((320m, Documento), (saldo.SaldoDePontoAtual, saldo.Membro.Documento));
        }

        [Theory]
        [InlineData(50, "Saldo insuficiente.")]
        [InlineData(-1, "Nenhuma regra configurada.")]
        public void Saldo_recusa_resgate_abaixo_do_minimo_ou_sem_regra(decimal minimo, string mensagem)
        {
            var loja = ComExtrato();
            // A negative minimum stands for a store with no points-plus-money rule at all, which
            // produces a different refusal message than a minimum the balance cannot meet.
            loja.Regras.PontosMaisDinheiro = minimo < 0 ? null : new RegrasPontosMaisDinheiroFidelidadePostgreSql { ValorMinimo = minimo };

            var erro = Assert.Throws<Exception>(() => loja.Get<IMotorDePontoSaldoService>().ObterSaldo(new MotorDePontoViewModel { StoreId = loja.Id, Document = Documento, Cashback = true, RedeemValid = true }));

            Assert.Equal(mensagem, erro.Message);
        }

        [Fact]
        public void Extrato_pagina_os_lancamentos_com_as_descricoes_e_o_total()
        {
            var loja = ComExtrato();

            // Offset 1 skips the sign-up entry and limit 2 takes the next two, while Total still
            // counts all three entries.
            var extrato = loja.Get<IMotorDePontoSaldoService>().Extrato(new MotorDePontoViewModel { StoreId = loja.Id, Document = "529.982.247-25", Limit = 2, Offset = 1 });

            var linhas = ((IEnumerable<MotorDePontoViewModel>)extrato.Items).ToList();
            Assert.Equal((3L, 2L, 1L), (extrato.Total, extrato.Limit, extrato.Offset));
            Assert.Equal(new[] { 420m, -150m }, linhas.Select(x => x.Points));
            Assert.Equal(new[] { "Compra", "Resgate" }, linhas.Select(x => x.TypeDescription));
            Assert.Equal(new[] { "Crédito", "Débito" }, linhas.Select(x => x.StatusDescription));
            // Approved entries read "Aprovado" and unapproved ones read "Pendente".
            Assert.Equal(new[] { "Aprovado", "Pendente" }, linhas.Select(x => x.ApprovedDescription));
            // Dates are formatted day/month/year with a 24-hour time.
            Assert.Equal("09/03/2024 14:05:00", linhas[0].DateRegisterDescription);
        }
    }
}
