/*
 * Builds the points-entry description for an order from each integrated store platform. Each
 * public method maps its platform's order values onto shared labels (Pedido, Status, Desconto,
 * Frete, Subtotal, Total and a few platform-only ones) and hands them to Compra. Compra appends
 * place of sale and rule and passes everything to Descricao in RManagerLang.cs, which chooses the
 * language, formats numbers and drops empty fields. The title is the platform name inside "Compra
 * X" or "X purchase".
 */
namespace LordaVio.Shared.Packages.ResourceManager
{
    /// <summary>Descriptions of the points for a partner's order: the order's data, place of sale and points rule.</summary>
    public static partial class RManagerLang
    {
        /// <summary>
        /// Vtex has a single Valor amount and no discount, shipping or totals. For example, pedido
        /// 123 and valor 59.9m in en-us give "Vtex purchase&amp;#10;Order: 123&amp;#10;Value:
        /// 59.90", followed by any place of sale and rule.
        /// </summary>
        public static string Vtex(this string language, object pedido, object status, object valor, string localVenda, string regra)
            => Compra(language, "Vtex", localVenda, regra, Pedido(pedido), Status(status), ("Valor", "Value", valor));

        /// <summary>
        /// Tray carries the full set: discount, shipping, subtotal and total.
        /// </summary>
        public static string Tray(this string language, object pedido, object status, object desconto, object frete, object subtotal, object total, string localVenda, string regra)
            => Compra(language, "Tray", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Subtotal(subtotal), Total(total));

        /// <summary>
        /// Whatever the parameter is called (situacao here, status elsewhere), it is written under
        /// the Status label.
        /// </summary>
        public static string TrayCorp(this string language, object pedido, object situacao, object desconto, object frete, object total, string localVenda, string regra)
            => Compra(language, "Tray Corp", localVenda, regra, Pedido(pedido), Status(situacao), Desconto(desconto), Frete(frete), Total(total));

        /// <summary>
        /// The title uses the display name Loja Integrada, and envio is labeled as shipping.
        /// </summary>
        public static string LI(this string language, object pedido, object situacao, object desconto, object envio, object subtotal, object total, string localVenda, string regra)
            => Compra(language, "Loja Integrada", localVenda, regra, Pedido(pedido), Status(situacao), Desconto(desconto), Frete(envio), Subtotal(subtotal), Total(total));

        public static string Xtech(this string language, object pedido, object status, object desconto, object frete, object subtotal, object total, string localVenda, string regra)
            => Compra(language, "Xtech", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Subtotal(subtotal), Total(total));

        public static string wBuy(this string language, object pedido, object status, object desconto, object frete, object subtotal, object total, string localVenda, string regra)
            => Compra(language, "WBuy", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Subtotal(subtotal), Total(total));

        public static string Nuvem(this string language, object pedido, object status, object desconto, object frete, object subtotal, object total, string localVenda, string regra)
            => Compra(language, "Nuvemshop", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Subtotal(subtotal), Total(total));

        /// <summary>
        /// WooCommerce has no subtotal line; the same holds for TrayCorp, Jet, Dooca and Eccosys.
        /// </summary>
        public static string Woo(this string language, object pedido, object status, object desconto, object frete, object total, string localVenda, string regra)
            => Compra(language, "WooCommerce", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Total(total));

        /// <summary>
        /// Bling's product total goes under Subtotal and its sale total under Total.
        /// </summary>
        public static string Bling(this string language, object pedido, object situacao, object desconto, object frete, object totalProdutos, object totalVenda, string localVenda, string regra)
            => Compra(language, "Bling", localVenda, regra, Pedido(pedido), Status(situacao), Desconto(desconto), Frete(frete), Subtotal(totalProdutos), Total(totalVenda));

        /// <summary>
        /// Magento adds Número and Situação lines next to Pedido and Status, and has no Total line.
        /// </summary>
        public static string Magento(this string language, object pedido, object numero, object status, object situacao, object desconto, object frete, object subtotal, string localVenda, string regra)
            => Compra(language, "Magento", localVenda, regra, Pedido(pedido), ("Número", "Number", numero), Status(status), ("Situação", "State", situacao),
                Desconto(desconto), Frete(frete), Subtotal(subtotal));

        public static string Vhsys(this string language, object pedido, object status, object desconto, object frete, object totalProdutos, object totalNota, string localVenda, string regra)
            => Compra(language, "Vhsys", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Subtotal(totalProdutos), Total(totalNota));

        public static string Tiny(this string language, object pedido, object situacao, object desconto, object frete, object totalProdutos, object totalPedido, string localVenda, string regra)
            => Compra(language, "Tiny", localVenda, regra, Pedido(pedido), Status(situacao), Desconto(desconto), Frete(frete), Subtotal(totalProdutos), Total(totalPedido));

        public static string Jet(this string language, object pedido, object status, object desconto, object frete, object total, string localVenda, string regra)
            => Compra(language, "Jet", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Total(total));

        public static string Dooca(this string language, object pedido, object status, object desconto, object frete, object total, string localVenda, string regra)
            => Compra(language, "Dooca", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), Frete(frete), Total(total));

        public static string Eccosys(this string language, object pedido, object situacao, object desconto, object frete, object total, string localVenda, string regra)
            => Compra(language, "Eccosys", localVenda, regra, Pedido(pedido), Status(situacao), Desconto(desconto), Frete(frete), Total(total));

        /// <summary>
        /// Irroba reports a gross value in place of totals.
        /// </summary>
        public static string Irroba(this string language, object pedido, object status, object desconto, object valorBruto, string localVenda, string regra)
            => Compra(language, "Irroba", localVenda, regra, Pedido(pedido), Status(status), Desconto(desconto), ("Valor bruto", "Gross value", valorBruto));

        /// <summary>
        /// Example: Tray in pt-br with pedido 123, status "pago", desconto 10m, frete null,
        /// subtotal 100m, total 90m, localVenda "Site" and regra "R1" gives "Compra
        /// Tray&amp;#10;Pedido: 123&amp;#10;Status: pago&amp;#10;Desconto: 10,00&amp;#10;Subtotal:
        /// 100,00&amp;#10;Total: 90,00&amp;#10;Local da venda: Site&amp;#10;Regra: R1". The null
        /// shipping line is dropped.
        /// </summary>
        private static string Compra(string language, string parceiro, string localVenda, string regra, params (string, string, object)[] campos)
        {
            // Two extra slots, so place of sale and rule always come last, after the platform's
            // own fields.
            var todos = new (string, string, object)[campos.Length + 2];
            campos.CopyTo(todos, 0);
            todos[campos.Length] = LocalVenda(localVenda);
            todos[campos.Length + 1] = Regra(regra);

            return Descricao(language, $"Compra {parceiro}", $"{parceiro} purchase", todos);
        }

        /// <summary>
        /// Each helper yields (Portuguese label, English label, value), and Descricao picks one
        /// label by language.
        /// </summary>
        private static (string, string, object) Pedido(object pedido) => ("Pedido", "Order", pedido);

        private static (string, string, object) Status(object status) => ("Status", "Status", status);

        private static (string, string, object) Desconto(object desconto) => ("Desconto", "Discount", desconto);

        private static (string, string, object) Frete(object frete) => ("Frete", "Shipping", frete);

        private static (string, string, object) Subtotal(object subtotal) => ("Subtotal", "Subtotal", subtotal);

        private static (string, string, object) Total(object total) => ("Total", "Total", total);
    }
}
