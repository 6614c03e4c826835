// Stand-in for the client of Shopify's Admin API (no Shopify server here): the order models.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models
{
    public class PedidosModels
    {
        [JsonProperty("orders")]
        public List<OrderPedidosModels> Orders { get; set; }
    }

    public class OrderPedidosModels
    {
        public long Id { get; set; }

        [JsonProperty("order_number")]
        public string OrderNumber { get; set; }

        public CustomerPedidosModels Customer { get; set; }

        [JsonProperty("financial_status")]
        public string FinancialStatus { get; set; }

        [JsonProperty("total_line_items_price")]
        public string TotalLineItemsPrice { get; set; }

        [JsonProperty("current_total_discounts")]
        public string CurrentTotalDiscounts { get; set; }

        [JsonProperty("current_total_tax")]
        public string CurrentTotalTax { get; set; }

        [JsonProperty("total_shipping_price_set")]
        public PriceSetPedidosModels TotalShippingPriceSet { get; set; }
    }

    public class CustomerPedidosModels
    {
        public long Id { get; set; }
    }

    public class PriceSetPedidosModels
    {
        [JsonProperty("shop_money")]
        public MoneyPedidosModels ShopMoney { get; set; }
    }

    public class MoneyPedidosModels
    {
        public string Amount { get; set; }
    }
}
