/*
 * Daily report of reward redemptions: the approved and pending counts, each paired with a decimal
 * points figure.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioAprovarReportDiarioInteracoesViewModel
    {
        public int ResgateAprovado { get; set; }
        public decimal ResgateAprovadoPontos { get; set; }
        public int ResgatePendente { get; set; }
        public decimal ResgatePendentePontos { get; set; }
    }
}
