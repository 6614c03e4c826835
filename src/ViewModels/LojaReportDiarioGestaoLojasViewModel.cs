/*
 * Pairs two int counts with two long totals, for Fidelidade and GiraLead, with no base class.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaReportDiarioGestaoLojasViewModel
    {
        public int Fidelidade { get; set; }
        public long FidelidadeTotal { get; set; }
        public int GiraLead { get; set; }
        public long GiraLeadTotal { get; set; }
    }
}
