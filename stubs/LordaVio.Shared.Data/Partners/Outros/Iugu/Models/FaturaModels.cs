// Stand-in for the client of Iugu's API (no Iugu server here): invoices, as PartnerStore keeps them (kind "invoices").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Models
{
    /// <summary>
    /// An invoice; Status is "pending" until a test marks it "paid". Amounts are texts in reais ("R$ 1.234,56"), dates
    /// "yyyy-MM-dd"; PaymentMethod ("iugu_credit_card", "iugu_bank_slip") is known once paid.
    /// </summary>
    public class ItemDetailFaturaModels
    {
        public string Id { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string Email { get; set; }
        public string PayerEmail { get; set; }
        public string PayerCpfCnpj { get; set; }
        public string SubscriptionId { get; set; }
        public string Status { get; set; }
        public string DueDate { get; set; }
        public string Total { get; set; }
        public string Paid { get; set; }
        public string TaxesPaid { get; set; }
        public string PaymentMethod { get; set; }
        public string SecureUrl { get; set; }
        public DateTime CreatedAtIso { get; set; }
        public DateTime UpdatedAt { get; set; }
        public List<ItemFaturaModels> Items { get; set; }
    }

    public class ItemFaturaModels
    {
        public string Description { get; set; }
        public int PriceCents { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>An invoice in full, as kept: with when it was paid and when the money reaches the account (if known).</summary>
    public class FaturaDetalheModels : ItemDetailFaturaModels
    {
        public DateTime PaidAt { get; set; }
        public string FinancialReturnDate { get; set; }
    }

    public class ListaFaturaModels
    {
        public List<ItemDetailFaturaModels> Items { get; set; }
    }
}
