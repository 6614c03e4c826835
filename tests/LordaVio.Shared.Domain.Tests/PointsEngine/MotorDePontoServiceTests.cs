/*
 * Drives the new engine's application façade against the Loja test fixture, which supplies the
 * service, members, prizes, an in-memory ledger and repository mocks. Creditar is the shared
 * setup: a registration followed by an internal e-commerce purchase, so most tests start from a
 * known balance. The tests then check balance lookups by document or e-mail, money conversion
 * under the cashback limits, and redemption, reversal and statement listing. They also cover
 * approving or rejecting a ledger entry, refusing a partner purchase that has no rules, and the
 * two daily reports, whose repository calls are captured to check the filter and the queued
 * e-mail.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Mail;
using Moq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>The new engine's façade (Interfaces.Application.IMotorDePontoService).</summary>
    public class MotorDePontoServiceTests
    {
        /// <summary>
        /// Each call builds a fresh Loja, so tests share no ledger, members or mocks.
        /// </summary>
        private static (Loja loja, IMotorDePontoService motor) Montar()
        {
            var loja = new Loja();
            return (loja, loja.Get<IMotorDePontoService>());
        }

        /// <summary>
        /// Adds a registration entry and then a purchase entry for the document. As the statement
        /// test shows, the registration is worth 50 points and the purchase earns one point per
        /// whole real.
        /// </summary>
        private static void Creditar(Loja loja, IMotorDePontoService motor, string documento, decimal valorCompra)
        {
            motor.Cadastro(loja.Pedido(documento));
            var compra = loja.Pedido(documento);
            compra.RealValue = valorCompra;
            compra.Partner = SettingsEnum.Parceiros.Interno;
            compra.ShopForSale = SettingsEnum.LocalVenda.ECommerce;
            compra.SettingsValid = true;
            motor.Compra(compra);
        }

        [Fact]
        public void Pontua_consulta_saldo_resgata_estorna_e_lista_o_extrato_do_membro()
        {
            var (loja, motor) = Montar();
            loja.Membro("12345678909", "Ana Souza");
            var premio = loja.Premio("Cupom R$ 12", 120, Settings.PremioCategoriaIdFixo, 12);

            // 250.40 earns 250 points; with the 50 for registration, the balance is 300.
            Creditar(loja, motor, "123.456.789-09", 250.40m);

            var saldo = motor.ObterSaldo(new MotorDePontoViewModel { StoreId = loja.Id, Document = "123.456.789-09", ValidMember = true });
            Assert.Equal(300m, saldo.SaldoDePontoAtual);
            Assert.Equal("Ana Souza", saldo.Membro.Nome);
            // 300 points convert to 30 in money.
            Assert.Equal(30m, (decimal)saldo.TotalSaldoEmDinheiroDisponivel);

            var resgate = loja.Pedido("12345678909");
            resgate.AwardId = premio.Id;
            // The prize created above costs 120 points.
            Assert.True(motor.Resgatar(resgate).Sucesso);
            var estorno = loja.Pedido("12345678909");
            estorno.Points = 30;
            estorno.ShortDescription = "Pedido devolvido";
            Assert.True(motor.Estornar(estorno).Sucesso);

            var extrato = motor.Extrato(new MotorDePontoViewModel { StoreId = loja.Id, Document = "123.456.789-09", Limit = 10 });
            var linhas = ((IEnumerable<MotorDePontoViewModel>)extrato.Items).ToList();
            // The statement lists entries oldest first: 50 + 250 − 120 − 30.
            Assert.Equal(new[] { 50m, 250m, -120m, -30m }, linhas.Select(x => x.Points));
            Assert.Equal(new[] { SettingsEnum.TipoPontucacao.Cadastro, SettingsEnum.TipoPontucacao.Compra, SettingsEnum.TipoPontucacao.Resgate, SettingsEnum.TipoPontucacao.Estorno },
                linhas.Select(x => x.Type));
            // The redemption row carries the prize name as its description.
            Assert.Equal("Cupom R$ 12", linhas[2].ShortDescription);
            // The fixture's own balance agrees: 300 − 120 − 30 = 150.
            Assert.Equal(150m, loja.Saldo("12345678909"));
        }

        [Fact]
        public void Saldo_por_email_acha_o_documento_do_membro()
        {
            var (loja, motor) = Montar();
            var membro = loja.Membro("98765432100", "Bruno Lima");
            Creditar(loja, motor, "98765432100", 70);

            // With ByEmail set, Document holds an e-mail address; sending it upper-cased shows
            // that the lookup ignores case.
            var saldo = motor.ObterSaldo(new MotorDePontoViewModel { StoreId = loja.Id, Document = membro.Email.ToUpper(), ByEmail = "email" });

            // 50 registration points + 70 purchase points.
            Assert.Equal(120m, saldo.SaldoDePontoAtual);
            // The member is resolved to its document even though only the e-mail was sent.
            Assert.Equal("98765432100", saldo.Membro.Documento);
        }

        /// <summary>
        /// Columns are minimum, maximum, expected money and points needed; null means an exception
        /// is expected. Creditar leaves 300 points, worth 30. With no limits that gives 30 for 300
        /// points; a maximum of 20 caps it at 20 for 200 points; a minimum of 50 exceeds 30 and
        /// throws.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 30, 300)]
        [InlineData(10, 20, 20, 200)]
        [InlineData(50, 0, null, null)]
        public void Saldo_em_dinheiro_segue_o_minimo_e_o_maximo_do_cashback(decimal minimo, decimal maximo, int? dinheiro, int? pontosNecessarios)
        {
            var (loja, motor) = Montar();
            loja.Regras.PontosMaisDinheiro.ValorMinimo = minimo;
            loja.Regras.PontosMaisDinheiro.ValorMaximo = maximo;
            Creditar(loja, motor, "11122233396", 250);
            // Cashback and RedeemValid are set so that ObterSaldo reports the redeemable money
            // under the limits set above.
            var consulta = new MotorDePontoViewModel { StoreId = loja.Id, Document = "11122233396", Cashback = true, RedeemValid = true };

            if (dinheiro == null)
            {
                Assert.Contains("saldo é insuficiente", Assert.Throws<Exception>(() => motor.ObterSaldo(consulta)).Message);
                return;
            }

            var saldo = motor.ObterSaldo(consulta);
            Assert.Equal((decimal)dinheiro, (decimal)saldo.SaldoEmDinheiroDisponivel);
            Assert.Equal((decimal)pontosNecessarios, (decimal)saldo.PontosNecessarios);
        }

        [Fact]
        public void Aprovar_ou_reprovar_marca_o_lancamento_da_chave_e_exige_chave_e_responsavel()
        {
            var (loja, motor) = Montar();
            Creditar(loja, motor, "22233344405", 40);
            // The last statement entry is the purchase. The test reads the same object afterwards,
            // so the service must change it in place.
            var lancamento = loja.Extrato.Last();

            // A request without a key throws.
            Assert.Throws<Exception>(() => motor.AprovarOuReprovar(new MotorDePontoViewModel { ResponsibleForChange = "gerente" }));
            // A request without a responsible person throws, even when the key is valid.
            Assert.Throws<Exception>(() => motor.AprovarOuReprovar(new MotorDePontoViewModel { Key = lancamento.Chave }));
            motor.AprovarOuReprovar(new MotorDePontoViewModel { Key = lancamento.Chave, Approved = false, ResponsibleForChange = "gerente", ShortDescription = "Pedido cancelado" });

            Assert.False(lancamento.Aprovado);
            Assert.Equal("gerente", lancamento.ResponsavelAlteracao);
            // The reason is appended after a line break, keeping the earlier description.
            Assert.EndsWith(Environment.NewLine + "Pedido cancelado", lancamento.DescricaoCurta);
            // The changed entry is persisted through the repository exactly once.
            loja.Container.Repo<IMotorDePontoRepository>().Verify(r => r.AprovarOuReprovar(lancamento), Times.Once);
        }

        [Fact]
        public void Compra_de_parceiro_sem_regra_e_recusada()
        {
            var (loja, motor) = Montar();
            // Partner purchase with no Rules set.
            var compra = new MotorDePontoViewModel { StoreId = loja.Id, Document = "33344455506", AccountManager = "api", Partner = SettingsEnum.Parceiros.Tray };

            Assert.Equal("Informe a regra.", Assert.Throws<Exception>(() => motor.Compra(compra)).Message);
            // The refusal happens before anything is written, not even a registration entry.
            Assert.Empty(loja.Extrato);
        }

        [Fact]
        public void Relatorio_diario_de_interacoes_filtra_o_dia_inteiro()
        {
            var (loja, motor) = Montar();
            // Captures the filter the service passes to the repository.
            MotorDePontoFiltro filtro = null;
            loja.Container.Repo<IMotorDePontoRepository>().Setup(r => r.ReportDiarioInteracoes(It.IsAny<MotorDePontoFiltro>()))
                .Callback<MotorDePontoFiltro>(f => filtro = f).Returns(new MotorDePontoReportDiarioInteracoesViewModel { BemVindo = 3 });

            Assert.Equal(3, motor.ReportDiarioInteracoes(new DateTime(2024, 5, 17, 15, 42, 0)).BemVindo);
            // The time of day is dropped: the range runs from one millisecond after midnight to
            // the last millisecond of the same day.
            Assert.Equal(new DateTime(2024, 5, 17, 0, 0, 0, 1), filtro.DataInicial);
            Assert.Equal(new DateTime(2024, 5, 17, 23, 59, 59, 999), filtro.DataFinal);
        }

        [Fact]
        public void Relatorio_diario_de_acoes_soma_as_acoes_de_cada_loja_e_guarda_o_disparo()
        {
            var (loja, motor) = Montar();
            CdnArquivos.Publicar();
            var dia = new DateTime(2024, 5, 17);
            Guid azul = Guid.NewGuid(), verde = Guid.NewGuid();
            // Two rows for one shop and one row for another; the report groups them by shop and
            // totals them per action type.
            loja.Container.Repo<IMotorDePontoRepository>().Setup(r => r.AcoesDiarias(dia)).Returns(new[]
            {
                new MotorDePontoAcaoDiariaViewModel { Id = azul, RazaoSocial = "Loja Azul", Tipo = "Compra", Total = 3 },
                new MotorDePontoAcaoDiariaViewModel { Id = azul, RazaoSocial = "Loja Azul", Tipo = "Cadastro", Total = 2 },
                new MotorDePontoAcaoDiariaViewModel { Id = verde, RazaoSocial = "Loja Verde", Tipo = "Compra", Total = 4 }
            });
            DisparoTemporarioPostgreSql disparo = null;
            // Captures the e-mail queued through the redemption dispatch repository.
            loja.Container.Repo<Interfaces.Repositories.PostgreSql.DisparoTemporario.IDisparoTemporarioResgateRepository>().Setup(r => r.Adicionar(It.IsAny<DisparoTemporarioPostgreSql>())).Callback<DisparoTemporarioPostgreSql>(d => disparo = d);

            motor.EnviarRelatorioDiario(dia);

            var corpo = JsonConvert.DeserializeObject<SendDefaultModels>(disparo.Template).Body;
            Assert.StartsWith("<h1>Ações diárias</h1><p>LordaVio: 2</p>", corpo);
            // Shop names are upper-cased, and each shop's action counts are listed under it.
            Assert.Contains("<strong>LOJA AZUL</strong><br />Compra: <strong>3</strong><br />Cadastro: <strong>2</strong>", corpo);
            // 7 = 3 + 4 purchases across both shops.
            Assert.Contains("Total de Compra: <strong>7</strong>", corpo);
            // 9 = 3 + 2 + 4 actions in all.
            Assert.Contains("Total de ações: <strong>9</strong>", corpo);
            // The e-mail is queued with type 10 under the test shop id from Settings.
            Assert.Equal((10, Settings.LojaTesteId), (disparo.Tipo, disparo.MembroPaiId));
        }
    }
}
