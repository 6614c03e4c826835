/*
 * Carries a parent member id and a partner group id as lookup criteria.
 */
using System;

namespace LordaVio.Shared.Domain.Filtros
{
    public class IntegracaoFiltro
    {
        public Guid MembroPaiId { get; set; }
        public Guid GrupoParceiroId { get; set; }
    }
}
