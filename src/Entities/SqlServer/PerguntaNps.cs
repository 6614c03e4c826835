/*
 * An NPS question text for a parent member, with decimal Pontos and an int Periodo.
 */
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class PerguntaNps : BaseSqlServer
    {
        public string Pergunta { get; set; }
        public decimal Pontos { get; set; }
        public int Periodo { get; set; }
        public Guid MembroPaiId { get; set; }
    }
}
