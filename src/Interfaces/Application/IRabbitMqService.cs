/*
 * Declares RabbitMQ helpers over RabbitMQ.Client types. A connection view model is built from two
 * strings and turned into an IConnection; the IModel channels passed to the other members come
 * from such connections.
 */
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.ViewModels;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IRabbitMqService
    {
        long GetMessageCount(IModel channel, string queue);
        RabbitConnectionViewModel RabbitConnectionViewModel(string responsavelTransacao, string version);
        IConnection GetConnection(RabbitConnectionViewModel rabbitConnection);
        IConnection GetConnectionLog(RabbitConnectionViewModel rabbitConnection);
        T Receive<T>(IModel channel, SendRabbitMq send) where T : class;
        /// <summary>
        /// basicProperties defaults to null; GetSetBasicProperties builds a value of that type from
        /// a channel and a persistence flag.
        /// </summary>
        void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null);
        IBasicProperties GetSetBasicProperties(IModel channel, bool persistent);
    }
}
