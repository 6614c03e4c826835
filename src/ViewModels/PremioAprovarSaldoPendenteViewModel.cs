/*
 * Flat row pairing member and award ids, a name and document with Pontos and Saldo; the class
 * never compares the two amounts.
 */
using System;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioAprovarSaldoPendenteViewModel
    {
        public Guid Id { get; set; }

        public Guid MembroPaiId { get; set; }

        public Guid PremioId { get; set; }

        public string Nome { get; set; }

        public string Documento { get; set; }

        public decimal Pontos { get; set; }

        public decimal Saldo  { get; set; }
    }
}
