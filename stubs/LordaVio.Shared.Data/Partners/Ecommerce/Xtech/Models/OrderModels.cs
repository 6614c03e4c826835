// Stand-in for the client of Xtech's API (no Xtech server here): the shop's orders, kept in PartnerStore as Xtech's "order" objects.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models
{
    public class order
    {
        public string id { get; set; }

        public string order_number { get; set; }

        public string customer_id { get; set; }

        public string status { get; set; }

        public DateTime created_at { get; set; }

        public decimal subtotal { get; set; }

        public decimal coupon_discount { get; set; }

        public decimal shipping { get; set; }

        public decimal total { get; set; }
    }

    /// <summary>An order with its fields flattened (order.id as OrderId...), as the order lists give it.</summary>
    public class OrderUpdateModels
    {
        public string OrderId { get; set; }

        public string OrderOrderNumber { get; set; }

        public string OrderCustomerId { get; set; }

        public string OrderStatus { get; set; }

        public decimal OrderSubtotal { get; set; }

        public decimal OrderCouponDiscount { get; set; }

        public decimal OrderShipping { get; set; }

        public decimal OrderTotal { get; set; }
    }

    /// <summary>One order, as Xtech answers a fetch.</summary>
    public class OrderModels
    {
        public order order { get; set; }
    }

    /// <summary>One order of a list by dates.</summary>
    public class OrdersXtechModels
    {
        public order order { get; set; }
    }

    /// <summary>One order as the domain queries them (also read back from their JSON).</summary>
    public class PedidoModels
    {
        public order order { get; set; }
    }
}
