/*
 * Date-range filter, with start and end dates, for reward approvals.
 */
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class PremioAprovarFiltro
    {
        public DateTime DataFim { get; set; }
        public DateTime DataInicio { get; set; }
    }
}
