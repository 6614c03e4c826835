// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): a coupon of the shop handed to a member.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models
{
    public class CupomLojaIntegradaResultViewModels
    {
        public Guid Id { get; set; }

        public string Code { get; set; }
    }
}
