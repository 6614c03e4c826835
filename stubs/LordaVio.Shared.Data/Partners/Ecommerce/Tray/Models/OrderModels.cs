// Stand-in for the client of Tray's API (no Tray server here): the shop's orders as kept in PartnerStore.
// The parts of an order (status, invoices, payments...) are the domain's own view models (Domain.ViewModels/OrderTrayViewModels.cs).
using System.Collections.Generic;
using LordaVio.Shared.Domain.ViewModels;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class DataOrderTrayModels
    {
        public DataOrderTrayModels()
        {
            OrderInvoice = new List<OrderInvoiceOrderModels>();
            OrderTransactions = new List<OrderTransactionOrderModels>();
            ProductsSold = new List<ProductsSoldOrderModels>();
            Payment = new List<PaymentOrderModels>();
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("customer_id")]
        public string CustomerId { get; set; }

        [JsonProperty("partial_total")]
        public string PartialTotal { get; set; }

        [JsonProperty("taxes")]
        public string Taxes { get; set; }

        [JsonProperty("discount")]
        public string Discount { get; set; }

        [JsonProperty("point_sale")]
        public string PointSale { get; set; }

        [JsonProperty("shipment")]
        public string Shipment { get; set; }

        [JsonProperty("shipment_value")]
        public string ShipmentValue { get; set; }

        [JsonProperty("shipment_date")]
        public string ShipmentDate { get; set; }

        [JsonProperty("shipment_integrator")]
        public string ShipmentIntegrator { get; set; }

        [JsonProperty("discount_coupon")]
        public string DiscountCoupon { get; set; }

        [JsonProperty("payment_method_rate")]
        public string PaymentMethodRate { get; set; }

        [JsonProperty("value_1")]
        public string Value1 { get; set; }

        [JsonProperty("payment_form")]
        public string PaymentForm { get; set; }

        [JsonProperty("sending_code")]
        public string SendingCode { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }

        [JsonProperty("payment_date")]
        public string PaymentDate { get; set; }

        [JsonProperty("access_code")]
        public string AccessCode { get; set; }

        [JsonProperty("modified")]
        public string Modified { get; set; }

        [JsonProperty("id_quotation")]
        public string IdQuotation { get; set; }

        [JsonProperty("estimated_delivery_date")]
        public string EstimatedDeliveryDate { get; set; }

        [JsonProperty("external_code")]
        public string ExternalCode { get; set; }

        [JsonProperty("is_traceable")]
        public string IsTraceable { get; set; }

        [JsonProperty("ml_order")]
        public string MlOrder { get; set; }

        [JsonProperty("total_comission")]
        public string TotalComission { get; set; }

        [JsonProperty("total_comission_user")]
        public string TotalComissionUser { get; set; }

        [JsonProperty("extensions")]
        public string Extensions { get; set; }

        public OrderStatusOrderModels OrderStatus { get; set; }

        public InvoiceIssuerOrderModels InvoiceIssuer { get; set; }

        public List<OrderInvoiceOrderModels> OrderInvoice { get; set; }

        public List<OrderTransactionOrderModels> OrderTransactions { get; set; }

        public List<ProductsSoldOrderModels> ProductsSold { get; set; }

        public List<PaymentOrderModels> Payment { get; set; }
    }

    public class OrderFilterModels
    {
        public PagingModels Paging { get; set; }

        public List<ObjectOrderModels> Orders { get; set; }
    }

    public class ObjectOrderModels
    {
        public DataOrderTrayModels Order { get; set; }
    }

    public class OrdersStatusModels
    {
        public OrdersStatusModels()
        {
            OrdersStatus = new List<ObjectOrderStatusModels>();
        }

        public List<ObjectOrderStatusModels> OrdersStatus { get; set; }
    }

    public class ObjectOrderStatusModels
    {
        public OrderStatusOrderModels OrderStatus { get; set; }
    }
}
