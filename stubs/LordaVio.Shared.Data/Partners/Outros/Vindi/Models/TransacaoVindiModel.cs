// Stand-in for the client of Vindi's API (no Vindi server here): the transactions of the charges, as PartnerStore keeps them (kind "transactions").
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>A transaction; Status is "waiting" until its bill is paid ("success") or canceled ("canceled").</summary>
    public class TransactionTransacaoVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public decimal Amount { get; set; }
        public DateTime CreatedAt { get; set; }
        public string GatewayMessage { get; set; }
        public string GatewayAuthorization { get; set; }
        public GatewayResponseFieldsVindiModel GatewayResponseFields { get; set; }
        public CustomerResumoVindiModel Customer { get; set; }
        public PaymentMethodResumoVindiModel PaymentMethod { get; set; }
    }

    public class GatewayResponseFieldsVindiModel
    {
        public long? TransactionId { get; set; }
        public string PrintUrl { get; set; }
        public string TokenTransaction { get; set; }
        public string TypeableBarcode { get; set; }
    }

    public class TransacaoVindiModel
    {
        public List<TransactionTransacaoVindiModel> Transactions { get; set; }
    }
}
