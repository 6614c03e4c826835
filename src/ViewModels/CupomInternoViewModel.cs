/*
 * Defines a coupon issued by the store: code, value, name, description, expiry date and a
 * recurrence flag with a count.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomInternoViewModel : BaseViewModel
    {
        public Boolean Percentage { get; set; }
        public string Code { get; set; }
        public decimal Value { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// TotalRecurrence is an int apart from the Recurrence flag; no rule here ties the two
        /// together.
        /// </summary>
        public Boolean Recurrence { get; set; }
        public int TotalRecurrence { get; set; }
    }
}
