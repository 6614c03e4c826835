/*
 * Builds RabbitMQ connections and hands message sending and receiving to the send and receive
 * repositories. Callers first get a connection from GetConnection or GetConnectionLog, open a
 * channel on it, and pass that IModel to Receive, Send, GetMessageCount and GetSetBasicProperties.
 * The two connection methods differ only in the environment variable that holds the broker URI.
 * Receive turns the raw message text into the requested type with Newtonsoft.Json.
 */
namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Data.RabbitMq;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Packages.ResourceManager;
    using Newtonsoft.Json;
    using RabbitMQ.Client;
    using System;
    using System.Collections.Generic;

    public class RabbitMqService : IRabbitMqService
    {
        private readonly ISendRepository _producerRepository;
        private readonly IReceiveRepository _consumerRepository;

        public RabbitMqService(IReceiveRepository consumerRepository, ISendRepository producerRepository)
        {
            _producerRepository = producerRepository;
            _consumerRepository = consumerRepository;
        }

        public IConnection GetConnection(RabbitConnectionViewModel rabbitConnection)
        {
            // The broker URI is read from the environment variable "lordaviorabbitmqprod"; new Uri
            // throws when it is missing or not a valid URI. The client properties tag the
            // connection with the assembly version, machine name and the caller's application name
            // and version, and connection_name is the machine name.
            var factory = new ConnectionFactory
            {
                Uri = new Uri(RManager.GetEnvironmentVariable("lordaviorabbitmqprod")),
                ClientProperties = new Dictionary<string, object>() {
                    {"eventflow-version", typeof(RabbitMqService).Assembly.GetName().Version.ToString()},
                    {"machine-name", Environment.MachineName },
                    {"application-name", rabbitConnection.ApplicationName },
                    {"version", rabbitConnection.Version },
                    {"connection_name", Environment.MachineName },
                }
            };
            return factory.CreateConnection();
        }

        /// <summary>
        /// Same setup as GetConnection, but the URI comes from "lordaviorabbitmqprod-log".
        /// </summary>
        public IConnection GetConnectionLog(RabbitConnectionViewModel rabbitConnection)
        {
            var factory = new ConnectionFactory()
            {
                Uri = new Uri(RManager.GetEnvironmentVariable("lordaviorabbitmqprod-log")),
                ClientProperties = new Dictionary<string, object>() {
                    {"eventflow-version", typeof(RabbitMqService).Assembly.GetName().Version.ToString()},
                    {"machine-name", Environment.MachineName },
                    {"application-name", rabbitConnection.ApplicationName },
                    {"version", rabbitConnection.Version },
                    {"connection_name", Environment.MachineName },
                }
            };
            return factory.CreateConnection();
        }

        /// <summary>
        /// Packs the caller's name and version for the ClientProperties used by the connection
        /// methods.
        /// </summary>
        public RabbitConnectionViewModel RabbitConnectionViewModel(string responsavelTransacao, string version)
        {
            return new RabbitConnectionViewModel { Version = version, ApplicationName = responsavelTransacao };
        }

        public T Receive<T>(IModel channel, SendRabbitMq send) where T : class
        {
            var message = _consumerRepository.Receive(channel, send);
            // An empty or whitespace-only message returns null instead of being deserialized.
            if (string.IsNullOrWhiteSpace(message))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<T>(message);
        }

        public long GetMessageCount(IModel channel, string queue)
        {
            return this._consumerRepository.GetMessageCount(channel, queue);
        }

        public void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null)
        {
            // When no routing key is given, the queue name is used as the routing key, and the
            // send object passed in is changed.
            send.RoutingKey = string.IsNullOrWhiteSpace(send.RoutingKey) ? send.Queue : send.RoutingKey;
            _producerRepository.Send(channel, send, basicProperties);
        }

        public IBasicProperties GetSetBasicProperties(IModel channel, bool persistent)
        {
            var basicProperties = channel.CreateBasicProperties();
            // Persistent true asks the broker to save the message to disk so it can outlive a
            // broker restart.
            basicProperties.Persistent = persistent;
            return basicProperties;
        }
    }
}
