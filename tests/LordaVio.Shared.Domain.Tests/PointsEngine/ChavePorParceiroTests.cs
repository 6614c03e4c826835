using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Linq;
using Xunit;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>
    /// A purchase scored from each platform's order (IMotorDePontoChaveService keyed by Parceiro), through
    /// the façade's Compra. The shop gives 2 points per real to every payment method, 1 to the rest. Kruzer, Omie and
    /// Betalabs compute only the points: their importer hands in the key and the descriptions.
    /// </summary>
    public class ChavePorParceiroTests
    {
        [Theory]
        [InlineData(Parceiros.Interno, null, null, 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Vtex, """{"orderId":"1101-01","status":"invoiced","value":25790,"totals":[{"id":"Items","value":25990},{"id":"Discounts","value":-2000},{"id":"Shipping","value":1800}],"clientProfileData":{"userProfileId":"u-77"},"paymentData":{"transactions":[{"isActive":true,"payments":[{"paymentSystemName":"Pix"}]}]}}""", "1101-01", 239.90, TipoPontuacaoExtra.Pix)]
        [InlineData(Parceiros.WBuy, """{"id":"5521","identificacao":"WB-5521","cliente":{"id":"c-9"},"status":{"id":"2","nome":"Pago"},"pagamento":{"tipo":"Boleto bancário"},"valor_total":{"subtotal":"100.00","desconto":"0.00","total":"112.00"},"frete":{"valor":"12.00"}}""", "5521", 100, TipoPontuacaoExtra.Boleto)]
        [InlineData(Parceiros.Tiny, """{"retorno":{"pedido":{"id":"7788","numero":"1202","situacao":"Aprovado","valorDesconto":"0","valorFrete":"10","totalProdutos":"100","totalPedido":"110","cliente":{"cpfCnpj":"529.982.247-25"}}}}""", "7788", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Kruzer, """{"id":"k-1","message":"ok"}""", null, 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Magento, """{"orderId":"3301","incrementId":"000003301","customerId":"44","status":"complete","state":"complete","discountAmount":"0","shippingAmount":"9.9","subtotal":"100"}""", "3301", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.NuvemShop, """{"id":884422,"status":"closed","payment_status":"paid","subtotal":100,"discount":0,"shipping_cost_owner":0,"total":100,"customer":{"identification":"52998224725"},"payment_details":{"method":"credit_card"}}""", "884422", 100, TipoPontuacaoExtra.CartaoCredito)]
        [InlineData(Parceiros.JetNeo, """{"idOrder":6610,"idCustomer":31,"nameStatus":"Pago","totalDiscount":0,"totalShipping":5,"total":105}""", "6610", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Omie, null, null, 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Irroba, """{"orderId":9120,"customerId":12,"orderStatusId":5,"orderTotal":[{"code":"sub_total","value":"100.00"},{"code":"coupon","value":"-5.00"}]}""", "9120", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.LojaIntegrada, """{"numero":4455,"cliente":"/api/v1/cliente/987","situacao":{"id":4,"nome":"Pedido Pago"},"valor_desconto":"0.00","valor_envio":"15.00","valor_subtotal":"100.00","valor_total":"115.00"}""", "4455", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Simplo7, """{"id":"s7-301","clienteCpfcnpj":"529.982.247-25","pedidoStatusId":"3","totalProdutos":"199.90","totalDescontos":"20.00","totalFrete":"12.00","totalPedido":"191.90"}""", "s7-301", 179.90, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Yampi, """{"number":"1050","customerId":"52998224725","status":"paid","valueProducts":150.0,"valueDiscount":10.0,"valueShipment":8.0,"valueTotal":148.0}""", "1050", 140, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.CartPanda, """{"id":"cp-88","customer":{"id":"529.982.247-25"},"fulfillmentStatus":"fulfilled","totalDiscounts":"0.00","totalTax":"5.00","subtotalPrice":"115.00","totalPrice":"120.00"}""", "cp-88", 115, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Shopify, """{"id":450789469,"order_number":"1001","customer":{"id":207119551},"financial_status":"paid","total_line_items_price":"300.00","current_total_discounts":"30.00","current_total_tax":"0.00","total_shipping_price_set":{"shop_money":{"amount":"15.00"}}}""", "450789469", 255, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Betalabs, null, null, 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.WooCommerce, """{"id":727,"number":"727","order_key":"wc_order_58d2d042d1d","customer_id":25,"status":"processing","discount_total":"0.00","shipping_total":"10.00","total":"110.00","payment_method_title":"Cartão de crédito"}""", "727", 100, TipoPontuacaoExtra.CartaoCredito)]
        [InlineData(Parceiros.Xtech, """{"orderId":"x-5003","orderOrderNumber":"5003","orderCustomerId":"19","orderStatus":"aprovado","orderSubtotal":100,"orderCouponDiscount":0,"orderShipping":7.5,"orderTotal":107.5}""", "5003", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.EcomPlus, """{"id":"5f1a","number":1107,"status":"paid","amount":{"subtotal":210.5,"discount":10.5,"freight":0,"total":200}}""", "1107", 200, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Vnda, """{"id":"vn-4410","clientId":"c-31","status":"confirmed","subtotal":99.9,"discountPrice":9.9,"shippingPrice":12,"total":102}""", "vn-4410", 90, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Vhsys, """{"idPedido":3344,"idCliente":52998224725,"statusPedido":"Atendido","descontoPedido":"0","valorTotalProdutos":"100","valorTotalNota":"100"}""", "3344", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.TrayCorp, """{"pedidoId":61234,"situacaoPedidoId":3,"usuario":{"usuarioId":88},"valorDesconto":0,"valorFrete":10,"valorTotalPedido":110,"pagamento":[{"boleto":{"linhaDigitavel":"23790.50400"}}]}""", "61234", 100, TipoPontuacaoExtra.Boleto)]
        [InlineData(Parceiros.Tray, """{"id":"10440","status":"A ENVIAR","customer_id":"77","partial_total":"100.00","discount":"0.00","shipment_value":"9.90","total":"109.90","payment_form":"Cartão de Crédito"}""", "10440", 100, TipoPontuacaoExtra.CartaoCredito)]
        [InlineData(Parceiros.BwCenter, """{"id":7001,"idCliente":501,"status":{"descricao":"Faturado"},"vlrTotalDescontos":0,"vlrTotalPedido":110,"frete":10}""", "7001", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Eccosys, """{"id":99001,"idContato":"c-12","situacaoDescricao":"Atendido","desconto":"0","frete":"10","totalVenda":"110"}""", "99001", 100, TipoPontuacaoExtra.Normal)]
        [InlineData(Parceiros.Bling, """{"pedido":{"numero":"2203","situacao":"Atendido","desconto":"0","valorfrete":"10","totalprodutos":"100","totalvenda":"110","cliente":{"cnpj":"529.982.247-25"},"parcelas":[{"parcela":{"formaPagamento":{"descricao":"Boleto"}}}]}}""", "2203", 100, TipoPontuacaoExtra.Boleto)]
        [InlineData(Parceiros.Dooca, """{"id":5501,"customer":{"id":61},"status":"paid","payment_status":"paid","payment":{"method":"billet"},"shipping":{"price":"10.00"},"discount":"0.00","total":"110.00"}""", "5501", 100, TipoPontuacaoExtra.Boleto)]
        public void Compra_de_cada_plataforma_pontua_o_pedido_com_a_sua_chave(Parceiros parceiro, string pedido, string pedidoId, double valor, TipoPontuacaoExtra pagamento)
        {
            var loja = new Loja();
            loja.Regras.MetodoDePagamento = Enum.GetValues<TipoPontuacaoExtra>().Where(x => x != TipoPontuacaoExtra.Normal)
                .Select(x => new RegrasMeioDePagamentoFidelidadePostgreSql { Tipo = x, ValorReais = 1, ValorPonto = 2, Ativo = true }).ToList();
            var motor = loja.Get<IMotorDePontoService>();

            var compra = Compra(loja, parceiro, pedido);
            var r = motor.Compra(compra); Assert.True(r.Sucesso, r.Mensagem);

            var lancamento = Assert.Single(loja.Extrato);
            var esperado = pagamento == TipoPontuacaoExtra.Normal ? Math.Floor((decimal)valor) : (decimal)valor * 2;
            Assert.Equal((esperado, pagamento, TipoPontucacao.Compra), (lancamento.Pontos, compra.PaymentType, lancamento.Tipo));
            Assert.False(string.IsNullOrWhiteSpace(lancamento.Chave));
            if (pedidoId == null)
                return;

            Assert.Contains(pedidoId, lancamento.DescricaoLonga);
            Assert.True(motor.Compra(Compra(loja, parceiro, pedido.Replace(pedidoId, pedidoId + "7"))).Sucesso);
            Assert.Equal(2, loja.Extrato.Select(x => x.Chave).Distinct().Count());
            Assert.False(motor.Compra(Compra(loja, parceiro, pedido)).Sucesso);
        }

        private static MotorDePontoViewModel Compra(Loja loja, Parceiros parceiro, string pedido)
        {
            var compra = loja.Pedido("529.982.247-25");
            compra.Partner = parceiro;
            compra.DetailSale = pedido;
            compra.RealValue = 100;
            compra.ShopForSale = SettingsEnum.LocalVenda.ECommerce;
            compra.WithReturn = true;
            compra.Key = "chave-do-importador-" + parceiro;
            compra.ShortDescription = "Compra na loja";
            compra.LongDescription = "Pedido importado. ";
            return compra;
        }

        [Fact]
        public void Pedido_vtex_sem_detalhe_nao_pontua()
        {
            var loja = new Loja();

            var resultado = loja.Get<IMotorDePontoService>().Compra(Compra(loja, Parceiros.Vtex, null));

            Assert.Equal("Informe o detalhe do pedido.", resultado.Mensagem);
            Assert.Empty(loja.Extrato);
        }
    }
}
