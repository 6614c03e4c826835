/*
 * Holds per-purchase scoring settings: a money-to-points value pair enabled by DinheiroPonto, and
 * a second flagged pair named for the doubled rate.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class ConfiguracoesParaPontuarPorCompraViewModel
    {
        public bool DinheiroPonto { get; set; }
        public decimal ValorReal { get; set; }
        public decimal ValorPonto { get; set; }
        public bool DinheiroPontoComDobro { get; set; }
        public decimal ValorRealAcimaComDobro { get; set; }
        public decimal ValorPontoAcimaComDobro { get; set; }
    }
}
