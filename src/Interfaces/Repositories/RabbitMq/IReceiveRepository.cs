/*
 * Over a caller-supplied RabbitMQ channel, counts a queue's messages or receives one as a string.
 */
using RabbitMQ.Client;
using LordaVio.Shared.Data.RabbitMq;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq
{
    public interface IReceiveRepository
    {
        long GetMessageCount(IModel channel, string queue);

        string Receive(IModel channel, SendRabbitMq send);
    }
}
