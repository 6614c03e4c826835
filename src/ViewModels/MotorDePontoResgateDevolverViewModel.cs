/*
 * Two shapes for returning a redemption: the redemption's prize, coupon value, points and code,
 * and a filter selecting redemptions by parent member, document and code.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class ResgateDevolucaoViewModel
    {
        public Guid Id { get; set; }

        public Guid PremioId { get; set; }

        public decimal ValorCupom { get; set; }

        public decimal Pontos { get; set; }

        public string Codigo { get; set; }
    }

    public class FiltroResgateDevolucaoViewModel
    {
        public Guid MembroPaiId { get; set; }

        public string Documento { get; set; }

        public string Codigo { get; set; }
    }
}
