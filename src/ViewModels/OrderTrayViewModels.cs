/*
 * Binds Tray order JSON through Newtonsoft: OrderTrayViewModels adds an Orders collection to
 * BaseTrayModels. The small classes below map lowercase or snake_case keys such as url_payment
 * onto PascalCase properties.
 */
#region

using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
// ReSharper disable InconsistentNaming

#endregion

namespace LordaVio.Shared.Domain.ViewModels
{
    public class OrderTrayViewModels : BaseTrayModels
    {
        /// <summary>
        /// Starting with an empty list keeps Orders non-null when the JSON has no Orders key.
        /// Newtonsoft adds into this existing list, while an explicit null value still replaces it.
        /// </summary>
        public OrderTrayViewModels()
        {
            Orders = new List<DataOrderTrayModels>();
        }

        [Newtonsoft.Json.JsonProperty("Orders")]
        public ICollection<DataOrderTrayModels> Orders { get; set; }
    }

    /// <summary>
    /// Without JsonProperty attributes these properties bind by name, which Newtonsoft matches
    /// case-insensitively; every field, flag-like ones included, is a string.
    /// </summary>
    public class OrderStatusOrderModels
    {
        public string Id { get; set; }

        public string Default { get; set; }

        public string Type { get; set; }

        public string ShowBackoffice { get; set; }

        public string AllowEditOrder { get; set; }

        public string Description { get; set; }

        public string Status { get; set; }

        public string ShowStatusCentral { get; set; }

        public string Background { get; set; }
    }

    public class ProductsSoldOrderModels
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
    }

    public class PaymentOrderModels
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }
    }

    public class OrderInvoiceOrderModels
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("link")]
        public string Link { get; set; }
    }

    public class OrderTransactionOrderModels
    {
        [Newtonsoft.Json.JsonProperty("url_payment")]
        public string UrlPayment { get; set; }
    }

    public class InvoiceIssuerOrderModels
    {
        [Newtonsoft.Json.JsonProperty("application")]
        public string Application { get; set; }

        [Newtonsoft.Json.JsonProperty("url")]
        public string Url { get; set; }
    }
}
