/*
 * Daily billing report counts of paid, cancelled, pending and expired items.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class RelatorioDiarioFaturamentoViewModel
    {
        public long Pago { get; set; }
        public long Cancelado { get; set; }
        public long Pendente { get; set; }
        public long Expirado { get; set; }
    }
}
