// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): orders, their queues, and a new order.
namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models
{
    /// <summary>An order waiting in the shop's order queue.</summary>
    public class OrderModels : QueueModels
    {
        public long IdOrder { get; set; }
    }

    /// <summary>A status change waiting in the shop's order-status queue.</summary>
    public class StatusOrderModels : QueueModels
    {
        public long IdOrder { get; set; }

        public string NameStatus { get; set; }
    }

    public class OrderDetailsModels
    {
        public long IdOrder { get; set; }

        public long IdCustomer { get; set; }

        public string NameStatus { get; set; }

        public decimal TotalDiscount { get; set; }

        public decimal TotalShipping { get; set; }

        public decimal Total { get; set; }
    }

    /// <summary>An order sent to the shop (it gets its id there).</summary>
    public class OrderCreateModels
    {
        public long IdCustomer { get; set; }

        public string NameStatus { get; set; }

        public decimal TotalDiscount { get; set; }

        public decimal TotalShipping { get; set; }

        public decimal Total { get; set; }
    }
}
