// Stand-in for the client of Jet's (JetNeo) integration API (no Jet server here): the integration queues and their clean-up.
namespace LordaVio.Shared.Data.Partners.Ecommerce.JetNeo.Models
{
    /// <summary>An item of one of the shop's integration queues (customers, orders, order statuses, products).</summary>
    public class QueueModels
    {
        public long IdQueue { get; set; }
    }

    /// <summary>A queue item that was read and can leave the queue.</summary>
    public class DeleteQueueModels
    {
        public long IdQueue { get; set; }
    }

    public class ResultDeleteQueueModels
    {
        public long IdQueue { get; set; }

        public bool Success { get; set; }
    }
}
