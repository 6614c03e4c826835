/*
 * Holds a store's billing profile together with one payment card and a list of subscriptions. The
 * main type nests a CartaoAssinaturaLojaViewModel and an IList of AssinaturaLojaViewModel. Its
 * constructor creates both, so CreditCard and Subscriptions can be read without null checks unless
 * they are later set to null. The two nested types are plain holders with no base class.
 */
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaDadosFinanceiroViewModel : BaseViewModel
    {
        public LojaDadosFinanceiroViewModel()
        {
            // Capacity 0 only sizes the backing array at first, and the list still grows on Add.
            Subscriptions = new List<AssinaturaLojaViewModel>(0);
            // Starts as an empty card whose string fields are all null.
            CreditCard = new CartaoAssinaturaLojaViewModel();
        }

        public Guid StoreId { get; set; }
        public string NameCompany { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Document { get; set; }
        public string Address { get; set; }
        public string Number { get; set; }
        public string Complement { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string ZipCode { get; set; }
        public string State { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string SubscriptionId { get; set; }
        public string InvoiceId { get; set; }
        public string SubscriptionStoreId { get; set; }
        public string PlanName { get; set; }
        public string PlanId { get; set; }
        public string CouponCode { get; set; }
        public string PaymentType { get; set; }
        /// <summary>
        /// PlanValue and DiscountValue are decimals, so money amounts stay exact.
        /// </summary>
        public decimal PlanValue { get; set; }
        public decimal DiscountValue { get; set; }
        public int TotalRecurrence { get; set; }
        public bool Recurrence { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        public bool Percentage { get; set; }
        public string PaymentCycle { get; set; }
        public CartaoAssinaturaLojaViewModel CreditCard { get; set; }
        public IList<AssinaturaLojaViewModel> Subscriptions { get; set; }
    }

    /// <summary>
    /// Card details kept as plain strings; no parsing or format check happens here.
    /// </summary>
    public class CartaoAssinaturaLojaViewModel
    {
        public string CardNumber { get; set; }
        public string Name { get; set; }
        public string Valid { get; set; }
        public string Cvv { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// One subscription entry. It declares its own Active flag because it has no base class.
    /// </summary>
    public class AssinaturaLojaViewModel
    {
        public string SubscriptionId { get; set; }
        public string PlanId { get; set; }
        public string Link { get; set; }
        public string Status { get; set; }
        public bool Active { get; set; }
        public DateTime Date { get; set; }
    }
}
