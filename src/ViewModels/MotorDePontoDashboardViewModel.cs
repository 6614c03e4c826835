
/*
 * Dashboard totals: a decimal Pontos plus the long counts Resgates and Outros.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoDashboardViewModel
    {
        public decimal Pontos { get; set; }
        public long Resgates { get; set; }
        public long Outros { get; set; }
    }
}
