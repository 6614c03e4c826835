/*
 * Exercises the Vindi subscription services through ContaVindi, which creates plans and customers,
 * subscribes shops and builds the orders (Pedido) that the services take. Each test uses a fresh
 * account and a new shop Guid, then asserts the statuses, product items and bill amounts left
 * behind. They cover subscribing with an extra product, cancelling and reactivating, adding and
 * removing extras, changing plan, and the two refusals on adding a subscription.
 */
using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using LordaVio.Shared.Packages.Common.Enums;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    public class VindiTests
    {
        [Fact]
        public void A_loja_assina_o_plano_com_um_extra_e_a_primeira_fatura_cobra_os_dois()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            // Plan ids are kept to compare with the subscription's product ids; 100 plus 30 gives
            // the 130 charged below.
            var fidelidade = vindi.Plano("fidelidade", 100m);
            var extra = vindi.Plano("extra", 30m);
            // The CNPJ is given with punctuation; the stored CpfCnpj is asserted as digits only.
            var cliente = vindi.Cliente(loja, "Loja Azul", "12.345.678/0001-90");
            // The card is registered before subscribing, and is later asserted stored masked.
            vindi.Perfis.AdicionarOuAtualizar(new PerfilDePagamentoAddVindiViewModel
            {
                CustomerId = cliente, HolderName = "ANA SOUZA", CardNumber = "4111 1111 1111 1234", CardExpiration = "12/2030",
                PaymentMethodCode = "credit_card", PaymentCompanyCode = "visa"
            });

            vindi.Assinar(loja, "fidelidade", "extra");

            var assinatura = vindi.Assinatura(loja);
            Assert.Equal("active", assinatura.Status);
            // The code is "1:" followed by the shop Guid.
            Assert.Equal($"1:{loja}", assinatura.Code);
            Assert.Equal(new[] { fidelidade, extra }, assinatura.ProductItems.Select(x => x.Product.Id));
            // History by shop and app id: one entry with one pending bill for both products
            // together.
            var fatura = vindi.Assinaturas.ListarHistorico(loja, (int)SettingsEnum.App.ProgramaFidelidade).Single().Bills.Single().Bill;
            Assert.Equal(("pending", 130m), (fatura.Status, fatura.Amount));
            var transacao = vindi.Transacoes.Listar(new FiltroTransacaoVindiViewModel { CustomerId = cliente }).Single();
            // The transaction name is the customer name upper-cased.
            Assert.Equal(("waiting", 130m, "Loja Azul".ToUpper()), (transacao.Status, transacao.Amount, transacao.Name));
            var cartao = vindi.Perfis.Listar(new FiltroPerfilDePagamentoViewModel { CustomerId = cliente }).Single();
            // Only the first six and last four digits of the card survive.
            Assert.Equal(("411111** **** 1234", "ANA SOUZA"), (cartao.CardNumber, cartao.CardName));
            // The shop's financial row records the subscription id, Vindi customer id, payment
            // method and bare CNPJ.
            var dados = vindi.Lojas.Ler(x => x.MembroPaiId == loja);
            Assert.Equal((assinatura.Id.ToString(), cliente.ToString(), "credit_card", "12345678000190"), (dados.AssinaturaId, dados.AssinaturaLojaId, dados.TipoPagamento, dados.CpfCnpj));

            // The last item is the extra product.
            var item = assinatura.ProductItems.Last().Id;
            vindi.Descontos.Adicionar(new DescontoAddVindiViewModel { ProductItemId = item, DiscountType = "percentage", Percentage = 10m, Cycles = 3 });
            // Read back from the stored discounts; Cycles is a long, hence 3L.
            var desconto = PartnerStore.List<DiscountDescontoVindiModel>("Vindi", vindi.ApiKey, "discounts").Single();
            Assert.Equal((10m, 3L), (vindi.Descontos.Obter(new FiltroDescontoViewModel { Id = desconto.Id }).Discount.Percentage, desconto.Cycles));
        }

        [Fact]
        public void Cancelar_encerra_a_assinatura_e_a_fatura_pendente_e_Reativar_a_devolve()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            vindi.Plano("fidelidade", 100m);
            var cliente = vindi.Cliente(loja, "Loja Verde", "22.345.678/0001-90");
            vindi.Assinar(loja, "fidelidade");
            // One order serves both Cancelar and Reativar.
            var pedido = vindi.Pedido(loja, "fidelidade");

            // Cancels the subscription and its single pending bill.
            vindi.Assinaturas.Cancelar(pedido);

            Assert.Equal("canceled", vindi.Assinatura(loja).Status);
            Assert.Equal("canceled", vindi.FaturasDo(cliente).Single().Status);

            vindi.Assinaturas.Reativar(pedido);

            Assert.Equal("active", vindi.Assinatura(loja).Status);
            // A shop with no subscription gets a plain Exception with this message.
            var semAssinatura = Assert.Throws<Exception>(() => vindi.Assinaturas.Cancelar(vindi.Pedido(Guid.NewGuid(), "fidelidade")));
            Assert.Equal("Nenhuma assinatura encontrada.", semAssinatura.Message);
        }

        [Fact]
        public void Produtos_extras_entram_com_uma_fatura_avulsa_e_saem_da_assinatura()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            var fidelidade = vindi.Plano("fidelidade", 100m);
            var extra = vindi.Plano("extra", 30m);
            var nps = vindi.Plano("nps", 45m);
            var cliente = vindi.Cliente(loja, "Loja Roxa", "32.345.678/0001-90");
            vindi.Assinar(loja, "fidelidade", "extra");

            // Adding an extra bills only that product (45) on a bill with no subscription.
            vindi.Assinaturas.AdicionarProdutosExtras(vindi.Pedido(loja, "fidelidade", "nps"));
            // The order names the extra to remove; the plan stays.
            vindi.Assinaturas.RemoverProdutosExtras(vindi.Pedido(loja, "fidelidade", "extra"));

            // The remaining items, in order: the plan, then the added extra.
            Assert.Equal(new[] { fidelidade, nps }, vindi.Assinatura(loja).ProductItems.Select(x => x.Product.Id));
            var avulsa = vindi.FaturasDo(cliente).Single(x => x.Subscription == null);
            Assert.Equal(("pending", 45m), (avulsa.Status, avulsa.Amount));
        }

        [Fact]
        public void Atualizar_troca_o_plano_cancela_as_faturas_abertas_e_cobra_o_novo_plano_e_o_extra()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            var fidelidade = vindi.Plano("fidelidade", 100m);
            var extra = vindi.Plano("extra", 30m);
            var pro = vindi.Plano("pro", 250m);
            var cliente = vindi.Cliente(loja, "Loja Rosa", "42.345.678/0001-90");
            vindi.Assinar(loja, "fidelidade", "extra");
            // The first bill's id, to check it is cancelled after the change.
            var primeira = vindi.FaturasDo(cliente).Single().Id;

            // Switches the plan to pro and keeps the extra.
            vindi.Assinaturas.Atualizar(vindi.Pedido(loja, "pro", "extra"));

            var assinatura = vindi.Assinatura(loja);
            Assert.Equal("active", assinatura.Status);
            // The old items stay on the subscription as inactive, so the extra appears in both
            // lists.
            Assert.Equal(new[] { pro, extra }, assinatura.ProductItems.Where(x => x.Status == "active").Select(x => x.Product.Id));
            Assert.Equal(new[] { fidelidade, extra }, assinatura.ProductItems.Where(x => x.Status == "inactive").Select(x => x.Product.Id));
            var faturas = vindi.FaturasDo(cliente);
            Assert.Equal("canceled", faturas.Single(x => x.Id == primeira).Status);
            // One pending bill per product, 250 and 30, in this order, not a single 280 bill.
            Assert.Equal(new[] { 250m, 30m }, faturas.Where(x => x.Status == "pending").Select(x => x.Amount));
        }

        [Fact]
        public void Adicionar_recusa_uma_segunda_assinatura_da_loja()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            vindi.Plano("fidelidade", 100m);
            var cliente = vindi.Cliente(loja, "Loja Cinza", "52.345.678/0001-90");
            vindi.Assinar(loja, "fidelidade");

            // A second subscription for the same shop throws.
            var erro = Assert.Throws<Exception>(() => vindi.Assinar(loja, "fidelidade"));

            Assert.Equal("A assinatura já foi criada.", erro.Message);
            // The refused attempt made no bill.
            Assert.Single(vindi.FaturasDo(cliente));
        }

        [Fact]
        public void Adicionar_recusa_para_o_autoatendimento_um_plano_do_Bufunfa()
        {
            var vindi = new ContaVindi();
            var loja = Guid.NewGuid();
            vindi.Plano("tostao", 80m);
            vindi.Cliente(loja, "Loja Preta", "62.345.678/0001-90");
            // The plan's id is looked up by its code.
            var plano = vindi.Planos.Listar(new FiltroPlanoViewModel { Code = "tostao" }).Plans.Single().Id;
            // Set process-wide to this plan's id, the setting that makes Adicionar refuse it for
            // this app.
            Environment.SetEnvironmentVariable("FM-plan_bufunfa_extra", $"{plano}");
            var pedido = vindi.Pedido(loja, "tostao");
            // The app is changed after the order is built.
            pedido.AppId = SettingsEnum.App.Autoatendimento;

            var erro = Assert.Throws<Exception>(() => vindi.Assinaturas.Adicionar(pedido));

            Assert.Equal("O plano escolhido não é deste aplicativo.", erro.Message);
            // Nothing was subscribed for the shop under that app.
            Assert.Empty(vindi.Assinaturas.Listar(new FiltroAssinaturaViewModel { StoreId = loja, AppId = SettingsEnum.App.Autoatendimento }).Subscriptions);
        }
    }
}
