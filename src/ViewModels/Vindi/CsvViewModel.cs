/*
 * Holds one row of transaction data, every column kept as plain text.
 */
namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class CsvViewModel
    {
        /// <summary>
        /// Dates, times, installments, amounts, fees and statuses all stay strings here. Any
        /// parsing into numbers or dates, with its format rules, happens wherever these values are
        /// consumed.
        /// </summary>
        public string Id { get; set; }
        public string DataDaTransacao { get; set; }
        public string Horario { get; set; }
        public string NumeroPedido { get; set; }
        public string Vendedor { get; set; }
        public string EmailLoja { get; set; }
        public string Cliente { get; set; }
        public string EmailDoCliente { get; set; }
        public string TelefoneVendedor { get; set; }
        public string SubLoja { get; set; }
        public string MeioDePagamento { get; set; }
        public string Parcelas { get; set; }
        /// <summary>
        /// ValorPago, Valor, ValorFrete, ValorLoja and Taxa are separate texts; nothing here checks
        /// that they add up.
        /// </summary>
        public string ValorPago { get; set; }
        public string Valor { get; set; }
        public string ValorFrete { get; set; }
        public string ValorLoja { get; set; }
        public string Taxa { get; set; }
        public string DataCredito { get; set; }
        public string DataConfirmacao { get; set; }
        public string Status { get; set; }
        public string Extra { get; set; }
        public string CodigoDeRastreio { get; set; }
        public string DataDeInclusaoDoCodigoDeRastreio { get; set; }
    }
}
