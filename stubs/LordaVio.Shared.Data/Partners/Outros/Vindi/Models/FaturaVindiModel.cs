// Stand-in for the client of Vindi's API (no Vindi server here): bills and their charges, as PartnerStore keeps them (kind "bills").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>A bill outside the subscription's periods: products and amounts to charge a customer.</summary>
    public class FaturaAvulsaFaturaVindiModel
    {
        public long CustomerId { get; set; }
        public string PaymentMethodCode { get; set; }
        public List<BillItemAvulsaFaturaVindiModel> BillItems { get; set; }
    }

    public class BillItemAvulsaFaturaVindiModel
    {
        public long ProductId { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>A bill as kept; Status is "pending" until paid ("paid") or canceled ("canceled").</summary>
    public class BillResultadoFaturaVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public decimal Amount { get; set; }
        public DateTime CreatedAt { get; set; }
        public CustomerResumoVindiModel Customer { get; set; }
        public ReferenciaVindiModel Subscription { get; set; }
        public List<BillItemFaturaVindiModel> BillItems { get; set; }
        public List<ChargeFaturaVindiModel> Charges { get; set; }
    }

    public class BillItemFaturaVindiModel
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public long Quantity { get; set; }
        public decimal Amount { get; set; }
        public ReferenciaVindiModel Product { get; set; }
    }

    /// <summary>The charge of a bill, with its last transaction.</summary>
    public class ChargeFaturaVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public decimal Amount { get; set; }
        public DateTime? PaidAt { get; set; }
        public PaymentMethodResumoVindiModel PaymentMethod { get; set; }
        public TransactionTransacaoVindiModel LastTransaction { get; set; }
    }

    public class FaturaVindiModel
    {
        public List<BillResultadoFaturaVindiModel> Bills { get; set; }
    }
}
