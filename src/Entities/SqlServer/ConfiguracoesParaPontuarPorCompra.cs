/*
 * Holds a group of boolean flags and decimal values as a plain data class with settable properties
 * and no logic of its own.
 */
namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class ConfiguracoesParaPontuarPorCompra
    {
        /// <summary>
        /// Nothing validates these properties, so unset ones keep the type defaults: false for the
        /// flags and zero for the decimals.
        /// </summary>
        public bool DinheiroPonto { get; set; }
        public decimal ValorPontoComDobro { get; set; }
        public decimal ValorRealComDobro { get; set; }
        public bool DinheiroPontoComDobro { get; set; }
        public decimal ValorReal { get; set; }
        public decimal ValorPonto { get; set; }
        public decimal ValorRealAcimaComDobro { get; set; }
        public decimal ValorPontoAcimaComDobro { get; set; }
    }
}
