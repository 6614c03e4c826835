// Stand-in for the client of VTEX's API (no VTEX server here): the shop's orders as kept in PartnerStore.
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    /// <summary>One page of the shop's orders.</summary>
    public class PedidoModels
    {
        public List<PedidoObjetoModels> List { get; set; }
    }

    public class PedidoObjetoModels
    {
        public string OrderId { get; set; }

        public string Status { get; set; }

        public DateTime CreationDate { get; set; }

        /// <summary>In cents, as VTEX gives amounts.</summary>
        public long Value { get; set; }

        /// <summary>Items, Discounts (negative), Shipping and Tax, in cents.</summary>
        public List<PedidoTotalModels> Totals { get; set; }

        public PedidoClientProfileDataModels ClientProfileData { get; set; }

        public PedidoPaymentDataModels PaymentData { get; set; }
    }

    public class PedidoTotalModels
    {
        public string Id { get; set; }

        public long Value { get; set; }
    }

    public class PedidoClientProfileDataModels
    {
        public string UserProfileId { get; set; }
    }

    public class PedidoPaymentDataModels
    {
        public List<PedidoTransactionModels> Transactions { get; set; }
    }

    public class PedidoTransactionModels
    {
        public bool IsActive { get; set; }

        public List<PedidoPaymentModels> Payments { get; set; }
    }

    public class PedidoPaymentModels
    {
        public string PaymentSystemName { get; set; }
    }
}
