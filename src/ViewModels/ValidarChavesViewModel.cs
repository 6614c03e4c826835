/*
 * Holds the outcome of a key check as one flag per capability plus a free-text note, with no
 * logic.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class ValidarChavesViewModel
    {
        public bool ValidKey { get; set; }
        public bool Status { get; set; }
        public bool Sales { get; set; }
        public bool Customers { get; set; }
        public bool AddCustomers { get; set; }
        public bool SearchAccounts { get; set; }
        public bool Coupon { get; set; }
        public string Note { get; set; }
    }
}
