/*
 * Date-range filter, with start and end dates, for e-mail click logs.
 */
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class LogClickEmailFiltro
    {
        public DateTime DataFim { get; set; }
        public DateTime DataInicio { get; set; }
    }
}
