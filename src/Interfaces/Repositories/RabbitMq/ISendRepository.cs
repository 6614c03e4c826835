/*
 * Sends to RabbitMQ over a caller-supplied channel; message properties are optional and default to
 * null.
 */
using RabbitMQ.Client;
using LordaVio.Shared.Data.RabbitMq;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq
{
    public interface ISendRepository
    {
        void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null);
    }
}
