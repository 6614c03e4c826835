/*
 * Holds store lookup criteria: identifying fields, a start and end date, and long Offset and Limit
 * values for paging.
 */
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class LojaFiltro
    {
        public Guid MembroPaiId { get; set; }
        public string Usuario { get; set; }

        public string Cpf { get; set; }
        public string Cnpj { get; set; }
        public string RazaoSocial { get; set; }
        public DateTime DataFim { get; set; }
        public DateTime DataInicio { get; set; }
        public long Offset { get; set; }
        public long Limit { get; set; }
    }
}
