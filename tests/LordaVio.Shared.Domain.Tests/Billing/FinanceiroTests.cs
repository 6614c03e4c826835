/*
 * Tests the shop-financial flow end to end over an in-memory Iugu account. The flow covers adding
 * a shop (with validation and coupons), reconciling payment history and suspending unpaid shops.
 * It also covers recording cancellations and building the subscription history. The nested
 * Financeiro wires LojaDadosFinanceiroService, HistoricoPagamentoService and CupomInternoService
 * over one ContaIugu, so all three share its financial repository, subscription service and plans.
 * The cancellation and subscription-history tests build only their own service, around a mock that
 * collects what is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Assinatura;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    public class FinanceiroTests
    {
        private sealed class Financeiro
        {
            public readonly ContaIugu Iugu = new ContaIugu();
            /// <summary>
            /// Payment history is given Chave and coupons Codigo as their key selectors, each table
            /// private to this Financeiro instance.
            /// </summary>
            public readonly Tabela<HistoricoPagamentoPostgreSql> Historico = new Tabela<HistoricoPagamentoPostgreSql>(x => x.Chave);
            public readonly Tabela<CupomInternoPostgreSql> Cupons = new Tabela<CupomInternoPostgreSql>(x => x.Codigo);
            public readonly HistoricoPagamentoService Pagamentos;
            public readonly LojaDadosFinanceiroService Lojas;
            public readonly CupomInternoService CuponsInternos;

            public Financeiro()
            {
                var cupons = new Mock<ICupomInternoRepository>();
                // Obter matches on the code alone and ignores every other field of the filter, so
                // an expired coupon is still found and it is left to the service to refuse it.
                cupons.Setup(x => x.Adicionar(It.IsAny<CupomInternoPostgreSql>())).Callback<CupomInternoPostgreSql>(x => Cupons.Gravar(x));
                cupons.Setup(x => x.Obter(It.IsAny<CupomInternoPostgreSql>())).Returns<CupomInternoPostgreSql>(f => Cupons.Ler(x => x.Codigo == f.Codigo));
                CuponsInternos = new CupomInternoService(cupons.Object);
                // Same financial repository and subscription service as Lojas below, so
                // reconciliation sees the subscriptions and invoice ids that Adicionar created.
                Pagamentos = new HistoricoPagamentoService(Tabela<HistoricoPagamentoPostgreSql>.Pagamentos(Historico).Object, Iugu.Financeiro.Object, Iugu.Assinaturas);
                Lojas = new LojaDadosFinanceiroService(Iugu.Financeiro.Object, CuponsInternos, Pagamentos, Iugu.Parceiros, Iugu.Assinaturas);
                // Every test built on Financeiro has the fidelidade plan at 19990 cents, R$
                // 199,90.
                Iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            }

            public void Cupom(string codigo, int diasDeValidade)
            {
                // A 10% one-off coupon expiring diasDeValidade days from now; a negative count
                // makes it already expired.
                CuponsInternos.Adicionar(new CupomInternoViewModel
                {
                    Code = codigo, Name = "Boas-vindas", Description = "10% na primeira fatura", Percentage = true, Value = 10m,
                    Recurrence = false, TotalRecurrence = 1, ExpirationDate = DateTime.Now.AddDays(diasDeValidade), AccountManager = "gerente@lordavio.test"
                });
            }
        }

        [Fact]
        public void A_loja_que_nao_pagou_e_suspensa_e_a_que_pagou_segue_ativa()
        {
            var financeiro = new Financeiro();
            // One minute back, so the reconciliation window covers the invoices created below.
            var desde = DateTime.Now.AddMinutes(-1);
            var azul = ContaIugu.Loja("Loja Azul", "fidelidade");
            var verde = ContaIugu.Loja("Loja Verde", "fidelidade");
            financeiro.Lojas.Adicionar(azul);
            financeiro.Lojas.Adicionar(verde);
            // Only verde's invoice is paid, through the invoice id that Adicionar stored in its
            // financial row; azul's stays pending.
            FaturaService.MarcarComoPago(financeiro.Iugu.ApiKey, financeiro.Iugu.Lojas.Ler(x => x.MembroPaiId == verde.StoreId).FaturaId);

            // The first reconciliation records both shops, the loop suspends every entry none of
            // whose invoices is paid, and the second run records that suspension.
            financeiro.Pagamentos.Conciliar(new HistoricoPagamentoViewModel { DateRegister = desde });
            foreach (var naoPaga in financeiro.Pagamentos.Listar(new HistoricoPagamentoViewModel()).Where(x => x.Assinaturas.All(f => f.Status != "paid")))
            {
                financeiro.Lojas.Suspender(new LojaDadosFinanceiroViewModel { SubscriptionId = naoPaga.AssinaturaId, StoreId = naoPaga.MembroPaiId, AccountManager = "cobranca@lordavio.test" });
            }
            financeiro.Pagamentos.Conciliar(new HistoricoPagamentoViewModel { DateRegister = desde });

            // ToDictionary throws on a repeated MembroPaiId, so this also checks that two
            // reconciliations left one entry per shop.
            var historico = financeiro.Historico.Todas().ToDictionary(x => x.MembroPaiId);
            Assert.Equal(2, historico.Count);
            // Tuples are (Suspensa, Ativo, invoice status, invoice value), and 199.90 is the
            // plan's 19990 cents.
            Assert.Equal((true, false, "pending", 199.90m), Situacao(historico[azul.StoreId]));
            Assert.Equal((false, true, "paid", 199.90m), Situacao(historico[verde.StoreId]));
            var suspensa = financeiro.Iugu.Lojas.Ler(x => x.MembroPaiId == azul.StoreId);
            Assert.Equal((false, "suspended"), (suspensa.Ativo, suspensa.Assinaturas.Single().Status));
            Assert.True(financeiro.Iugu.Lojas.Ler(x => x.MembroPaiId == verde.StoreId).Ativo);
            // Iugu keeps customer names in upper case; ordering by name puts azul, the suspended
            // one, first.
            Assert.Equal(new[] { (azul.NameCompany.ToUpper(), true), (verde.NameCompany.ToUpper(), false) },
                financeiro.Iugu.Assinaturas.Listar().Items.OrderBy(x => x.CustomerName).Select(x => (x.CustomerName, x.Suspended)));
        }

        private static (bool, bool, string, decimal) Situacao(HistoricoPagamentoPostgreSql historico)
        {
            // The entity fills its own Assinaturas from itself, and Single then requires exactly
            // one invoice per shop.
            historico.PreencherAssinaturas(historico);
            var fatura = historico.Assinaturas.Single();
            return (historico.Suspensa, historico.Ativo, fatura.Status, fatura.Valor);
        }

        [Fact]
        public void Um_cupom_valido_desconta_a_sua_porcentagem_na_fatura_da_assinatura()
        {
            var financeiro = new Financeiro();
            financeiro.Cupom("BEMVINDO", 30);
            var loja = ContaIugu.Loja("Loja Rosa", "fidelidade");
            loja.CouponCode = "BEMVINDO";

            var link = financeiro.Lojas.Adicionar(loja);

            var fatura = financeiro.Iugu.Assinaturas.Listar().Items.Single().RecentInvoices.Single();
            // 10% of 19990 cents is 1999, so the total is 19990 - 1999 = 17991 cents, R$ 179,91.
            Assert.Equal("R$ 179,91", fatura.Total);
            Assert.Equal("https://faturas.iugu.com/" + fatura.Id, link);
            // The discount appears as a negative item whose description carries the coupon code in
            // lower case.
            Assert.Equal(new[] { ("Programa 500 clientes", 19990), ("CUPOM DE DESCONTO - (bemvindo)", -1999) }, fatura.Items.Select(x => (x.Description, x.PriceCents)));
            Assert.Equal("BEMVINDO", financeiro.Iugu.Lojas.Ler(x => x.MembroPaiId == loja.StoreId).CodigoCupom);
        }

        /// <summary>
        /// First case has no coupon but no birth date; second has the birth date but a coupon that
        /// expired a day ago.
        /// </summary>
        [Theory]
        [InlineData(null, false, "Campo obrigatório não informado: Data de nascimento.")]
        [InlineData("VENCIDO", true, "Cupom inválido.")]
        public void Adicionar_recusa_dados_incompletos_e_cupom_vencido_antes_de_ir_a_Iugu(string cupom, bool comNascimento, string mensagem)
        {
            var financeiro = new Financeiro();
            financeiro.Cupom("VENCIDO", -1);
            var loja = ContaIugu.Loja("Loja Cinza", "fidelidade");
            loja.CouponCode = cupom;
            loja.BirthDate = comNascimento ? loja.BirthDate : null;

            Assert.Equal(mensagem, Assert.Throws<Exception>(() => financeiro.Lojas.Adicionar(loja)).Message);
            // Neither a Iugu customer nor a financial row was created, so validation ran before
            // any call to Iugu.
            Assert.Empty(financeiro.Iugu.Clientes());
            Assert.Empty(financeiro.Iugu.Lojas.Todas());
        }

        [Fact]
        public void Suspender_sem_assinatura_conhecida_falha()
        {
            var financeiro = new Financeiro();

            // The subscription id is unknown to the account, so Suspender finds nothing to
            // suspend.
            var erro = Assert.Throws<Exception>(() => financeiro.Lojas.Suspender(new LojaDadosFinanceiroViewModel { SubscriptionId = "desconhecida", StoreId = Guid.NewGuid() }));

            Assert.Equal("Nenhuma assinatura encontrada.", erro.Message);
        }

        [Fact]
        public void O_cancelamento_guarda_os_motivos_da_loja_e_exige_a_loja_e_o_responsavel()
        {
            var cancelamentos = new List<CancelamentoPostgreSql>();
            var repositorio = new Mock<ICancelamentoRepository>();
            // Collects every added row, so Single below also proves the invalid second call stored
            // nothing.
            repositorio.Setup(x => x.Adicionar(It.IsAny<CancelamentoPostgreSql>())).Callback<CancelamentoPostgreSql>(cancelamentos.Add);
            var servico = new CancelamentoService(repositorio.Object);
            var loja = Guid.NewGuid();

            servico.Adicionar(new CancelamentoViewModel { StoreId = loja, AccountManager = "dono@loja.test", VeryExpensive = true, ChangePlataform = true, NewPlatform = "Shopify", Note = "Migrando" });
            // Lacks both StoreId and AccountManager; the message names both, in that order.
            var erro = Assert.Throws<Exception>(() => servico.Adicionar(new CancelamentoViewModel { VeryExpensive = true }));

            var cancelamento = cancelamentos.Single();
            Assert.Equal((loja, true, true, false, "Shopify", "Migrando", "dono@loja.test"),
                (cancelamento.MembroPaiId, cancelamento.AcheiCaro, cancelamento.MudeiDePlataforma, cancelamento.LojaFaliu, cancelamento.NovaPlataforma, cancelamento.Observacao, cancelamento.ResponsavelCadastro));
            Assert.Equal("Campo obrigatório não informado: Loja Id, Responsável cadastro.", erro.Message);
        }

        [Fact]
        public void O_historico_de_assinaturas_guarda_cada_fatura_com_o_aplicativo_do_plano()
        {
            var iugu = new ContaIugu();
            iugu.Plano("gira", "Gira Lead Start", 9900);
            iugu.Plano("tostao", "Bufunfa Tostão", 4900);
            iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            var registros = new List<HistoricoAssinatura>();
            var repositorio = new Mock<IHistoricoAssinaturaRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<HistoricoAssinatura>())).Callback<HistoricoAssinatura>(registros.Add);
            var lojas = new[] { ("gira", Guid.NewGuid()), ("tostao", Guid.NewGuid()), ("fidelidade", Guid.NewGuid()) };
            foreach (var (plano, loja) in lojas)
            {
                iugu.Assinar("Loja " + plano, "12345678000190", plano, loja);
            }

            // One Adicionar carrying only the responsible user walks the account's subscriptions
            // and adds a record per invoice.
            new HistoricoAssinaturaService(iugu.Assinaturas, repositorio.Object, new Application.Assinatura.PlanoService(new Data.Partners.Outros.Iugu.Services.PlanoService(iugu.ApiKey)))
                .Adicionar(new HistoricoAssinatura { ResponsavelCadastro = "rotina@lordavio.test" });

            // Records follow the order the subscriptions were created in. Each plan identifier
            // maps to its application name, and the total is the price in reais with a dot, so
            // 9900 cents gives 99.00.
            Assert.Equal(new[] { (lojas[0].Item2, "Gira Lead", "99.00"), (lojas[1].Item2, "Bufunfa Extra", "49.00"), (lojas[2].Item2, "Programa de Fidelidade", "199.90") },
                registros.Select(x => (x.MembroPaiId, x.Aplicativo, x.Total)));
            // Each new invoice is pending, dated today and credited to the user passed in.
            Assert.All(registros, x => Assert.Equal(("pending", "rotina@lordavio.test", DateTime.Today), (x.Status, x.ResponsavelCadastro, x.DataFatura.Value)));
        }
    }
}
