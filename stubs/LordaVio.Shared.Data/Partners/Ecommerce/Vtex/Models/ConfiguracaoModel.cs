// Stand-in for the client of VTEX's API (no VTEX server here): the shop's account and keys, with what a request asks for.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class ConfiguracaoModel
    {
        public string AccountName { get; set; }

        public string AppKey { get; set; }

        public string AppToken { get; set; }

        public int Page { get; set; }

        public DateTime? StartCreationDate { get; set; }

        public DateTime? EndCreationDate { get; set; }

        /// <summary>The product (or SKU) a product, price or stock request is about.</summary>
        public string ProductId { get; set; }

        /// <summary>The order an order request is about.</summary>
        public string OrderId { get; set; }

        /// <summary>The customer a profile or address request is about.</summary>
        public string UserProfileId { get; set; }
    }
}
