// The message the RabbitMQ repositories (ISendRepository, IReceiveRepository, handed in by the library's caller) send to or read from a queue.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.RabbitMq
{
    public class SendRabbitMq
    {
        public string Queue { get; set; }
        public string RoutingKey { get; set; }
        /// <summary>The body as text (JSON).</summary>
        public string Message { get; set; }
        /// <summary>The body as bytes (compressed JSON), when sent that way.</summary>
        public byte[] MessageArray { get; set; }
        /// <summary>The queue's arguments (x-queue-mode, ...).</summary>
        public Dictionary<string, object> Arguments { get; set; }
    }
}
