/*
 * Date-range filter, with start and end dates, for temporary sends.
 */
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class DisparoTemporarioFiltro
    {
        public DateTime DataFim { get; set; }
        public DateTime DataInicio { get; set; }
    }
}
