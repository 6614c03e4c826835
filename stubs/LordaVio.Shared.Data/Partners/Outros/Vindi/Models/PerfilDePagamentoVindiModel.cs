// Stand-in for the client of Vindi's API (no Vindi server here): payment profiles (cards), as PartnerStore keeps them (kind "payment-profiles").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The card to add to a customer; the card number and code are not kept.</summary>
    public class PerfilDePagamentoAddVindiModel
    {
        public string HolderName { get; set; }
        public string CardExpiration { get; set; }
        public string CardNumber { get; set; }
        public string CardCvv { get; set; }
        public string PaymentMethodCode { get; set; }
        public string PaymentCompanyCode { get; set; }
        public long CustomerId { get; set; }
    }

    public class PaymentProfilePerfilDePagamentoVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public string HolderName { get; set; }
        public DateTime CardExpiration { get; set; }
        public string CardNumberFirstSix { get; set; }
        public string CardNumberLastFour { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public CustomerResumoVindiModel Customer { get; set; }
        public ReferenciaVindiModel PaymentCompany { get; set; }
        public PaymentMethodResumoVindiModel PaymentMethod { get; set; }
    }

    public class PerfilDePagamentoVindiModel
    {
        public List<PaymentProfilePerfilDePagamentoVindiModel> PaymentProfiles { get; set; }
    }

    public class PaymentMethodPerfilDePagamentoDetalheVindiModel
    {
        public PaymentProfilePerfilDePagamentoVindiModel PaymentProfile { get; set; }
    }
}
