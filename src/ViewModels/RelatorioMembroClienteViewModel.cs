/*
 * Report payload of per-Year rows, each holding an AverageAge and TotalSex counts keyed by an int
 * Sex code.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RelatorioMembroClienteViewModel
    {
        /// <summary>
        /// Relatorio starts empty so rows can be added at once, while each row's TotalSex stays
        /// null until set.
        /// </summary>
        public RelatorioMembroClienteViewModel()
        {
            Relatorio = new List<RelatorioMembroClienteDataViewModel>();
        }

        public List<RelatorioMembroClienteDataViewModel> Relatorio { get; set; }
    }

    public class RelatorioMembroClienteDataViewModel
    {
        public int Year { get; set; }
        public int AverageAge { get; set; }
        public List<RelatorioAnoViewModel> TotalSex { get; set; }
    }

    public class RelatorioAnoViewModel
    {
        public int Sex { get; set; }
        public int Total { get; set; }
    }
}
