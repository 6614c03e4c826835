// Stand-in for the client of TrayCorp's API (no TrayCorp server here): one entry of a customer's current account, as kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Entities
{
    public class CurrentAccountEntry
    {
        public string Email { get; set; }

        public CurrentAccountAddModels Entry { get; set; }
    }
}
