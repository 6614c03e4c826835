/*
 * Tests the Iugu partner services through ContaIugu: registering a shop as a customer with its
 * card, picking or creating its plan, and subscribing with a coupon and payment cycle. They also
 * cover turning discounts into cents and switching plans. Each test makes its own ContaIugu, so
 * the account holds only the plans that test adds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Domain.Application.Assinatura;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    public class IuguTests
    {
        [Fact]
        public void A_loja_vira_cliente_com_cartao_e_assina_o_plano_com_cupom_e_ciclo_trimestral()
        {
            var iugu = new ContaIugu();
            iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            var loja = ContaIugu.Loja("Loja Azul", "fidelidade");
            loja.PaymentCycle = "quarterly";
            loja.CouponCode = "BEMVINDO";
            loja.Percentage = true;
            loja.DiscountValue = 10m;
            loja.TotalRecurrence = 1;

            // The calls follow the real flow: customer, card, plan, then subscription, with
            // PlanValue set just before the subscription call.
            var cliente = (ItemClienteModels)iugu.Registrar(loja);
            var cartao = (MeioDePagamentoModels)iugu.Obter("pagamento", loja);
            var plano = (ItemPlanoModels)iugu.Obter("plano", loja);
            loja.PlanValue = 199.90m;
            var assinatura = ((List<ItemAssinaturaListaModels>)iugu.Obter("assinatura", loja)).Single();

            // The phone "(11) 98765-4321" comes back split into area code and number, and the CNPJ
            // without its punctuation.
            Assert.Equal((cliente.Id, "11", "987654321", "12345678000190"), (loja.SubscriptionStoreId, cliente.PhonePrefix, cliente.Phone, cliente.CpfCnpj));
            // The card made from the form's token becomes the customer's default payment method.
            Assert.Equal(cartao.Id, iugu.Clientes().Single().DefaultPaymentMethodId);
            Assert.Equal(("fidelidade", "fidelidade"), (plano.Identifier, assinatura.PlanIdentifier));
            // The shop's choices travel as custom variables; DiscountCoupon 1999 is 10% of the
            // 199.90 plan, in cents.
            Assert.Equal(new Dictionary<string, string>
            {
                ["StoreId"] = loja.StoreId.ToString(), ["Store"] = "Loja Azul", ["Coupon"] = "BEMVINDO", ["DiscountCoupon"] = "1999",
                ["PaymentCycle"] = "quarterly", ["DiscountCycle"] = "5"
            }, assinatura.CustomVariables.ToDictionary(x => x.Name, x => x.Value));
            var fatura = assinatura.RecentInvoices.Single();
            Assert.Equal(("pending", "R$ 159,92"), (fatura.Status, fatura.Total));
            var dados = iugu.Lojas.Ler(x => x.MembroPaiId == loja.StoreId);
            // The financial row keeps the subscription and first invoice ids and is valid until
            // today.
            Assert.Equal((assinatura.Id, fatura.Id, (DateTime?)DateTime.Today), (dados.AssinaturaId, dados.FaturaId, dados.DataValidade));
        }

        /// <summary>
        /// An unknown identifier, enterprise in upper case with no value, and a value on a plan
        /// other than enterprise.
        /// </summary>
        [Theory]
        [InlineData("nenhum", 0, "Nenhum plano encontrado.")]
        [InlineData("ENTERPRISE", 0, "Informe o valor do plano.")]
        [InlineData("fidelidade", 50, "O valor do plano customizado é apenas para empresas enterprise.")]
        public void O_plano_precisa_existir_e_so_o_enterprise_tem_valor_proprio(string plano, int valor, string mensagem)
        {
            var iugu = new ContaIugu();
            iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            var loja = ContaIugu.Loja("Loja Verde", plano);
            loja.PlanValue = valor;

            // Only the plano partner is called; the shop is not registered first.
            Assert.Equal(mensagem, Assert.Throws<Exception>(() => iugu.Obter("plano", loja)).Message);
        }

        [Fact]
        public void O_enterprise_cria_um_plano_mensal_do_valor_uma_vez_e_depois_o_reusa()
        {
            var iugu = new ContaIugu();
            iugu.Plano("fidelidade", "Programa 500 clientes", 19990);
            var loja = ContaIugu.Loja("Loja Rosa", "enterprise");
            loja.PlanValue = 350.00m;

            // The first call creates a plan named after the value, and the second finds it and
            // returns the same identifier.
            var criado = (ItemPlanoModels)iugu.Obter("plano", loja);
            var reusado = (ItemPlanoModels)iugu.Obter("plano", loja);

            Assert.StartsWith("ENT", criado.Identifier);
            // 350.00 reais becomes 35000 cents on a plan billed every month.
            Assert.Equal(("ENTERPRISE CUSTOMIZADO - (R$ 350.00)", 35000, "months", 1), (criado.Name, criado.Prices.Single().ValueCents, criado.IntervalType, criado.Interval));
            Assert.Equal(criado.Identifier, reusado.Identifier);
        }

        /// <summary>
        /// Percentage: 10% of 199.90 is 19.99, so 1999 cents, and the value is those cents, 1999.
        /// Fixed: 15.50 gives 1550 cents and the value stays 15.50.
        /// </summary>
        [Theory]
        [InlineData(true, "10", "199.90", 1999, "1999")]
        [InlineData(false, "15.50", "199.90", 1550, "15.50")]
        public void O_desconto_vai_em_centavos_para_a_Iugu(bool porcentagem, string desconto, string valorPlano, int centavos, string valor)
        {
            var loja = ContaIugu.Loja("Loja Lilás", "fidelidade");
            loja.Percentage = porcentagem;
            loja.DiscountValue = decimal.Parse(desconto, CultureInfo.InvariantCulture);
            loja.PlanValue = decimal.Parse(valorPlano, CultureInfo.InvariantCulture);
            var iugu = new ContaIugu();

            // ObterDesconto is called straight on the subscription partner, with nothing
            // registered or planned in the account.
            var resultado = ((AssinaturaParceiroService)iugu.Parceiros.Single(x => x.Tipo == "assinatura")).ObterDesconto(loja).Single();

            Assert.Equal((centavos, decimal.Parse(valor, CultureInfo.InvariantCulture)), (resultado.Key, resultado.Value));
        }

        [Fact]
        public void Trocar_de_plano_suspende_a_assinatura_antiga_e_repetir_o_plano_nao_cria_outra()
        {
            var iugu = new ContaIugu();
            var basico = "basico" + Guid.NewGuid().ToString("N");
            iugu.Plano(basico, "Programa 100 clientes", 9990);
            iugu.Plano("premium", "Programa 1000 clientes", 29990);
            // Set for the whole process and left set afterwards, so later tests in the same run
            // see it too.
            Environment.SetEnvironmentVariable("planos_ids", basico);
            var loja = ContaIugu.Loja("Loja Cinza", basico);
            iugu.Registrar(loja);
            iugu.Obter("assinatura", loja);

            loja.PlanId = "premium";
            // Switching to premium suspends the basic subscription and adds a new one; the next
            // call with the same plan returns the list without adding a third.
            iugu.Obter("assinatura", loja);
            var assinaturas = (List<ItemAssinaturaListaModels>)iugu.Obter("assinatura", loja);

            // Ordered by creation: the basic plan suspended, premium active.
            Assert.Equal(new[] { (basico, true), ("premium", false) }, assinaturas.OrderBy(x => x.CreatedAt).Select(x => (x.PlanIdentifier, x.Suspended)));
            // The financial row follows the switch and points at the active subscription.
            Assert.Equal(assinaturas.Single(x => !x.Suspended).Id, iugu.Lojas.Ler(x => x.MembroPaiId == loja.StoreId).AssinaturaId);
        }
    }
}
