/*
 * Hands out Kafka consumers and sends messages by delegating to the consumer and producer
 * repositories, with no logic of its own.
 */
using Confluent.Kafka;
using LordaVio.Shared.Domain.Interfaces.Repositories.Kafka;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Extensions;

namespace LordaVio.Shared.Domain.Services
{
    public class KafkaService : IKafkaService
    {
        private readonly IConsumerRepository _consumerRepository;
        private readonly IProducerRepository _producerRepository;


        public KafkaService(IConsumerRepository consumerRepository, IProducerRepository producerRepository)
        {
            _consumerRepository = consumerRepository;
            _producerRepository = producerRepository;
        }

        /// <summary>
        /// Returns a Confluent.Kafka IConsumer with string keys and values for the given group id
        /// and topic, as built by the consumer repository.
        /// </summary>
        public IConsumer<string, string> Consumer(string grupoId, string topico)
        {
            return _consumerRepository.Consumer(grupoId, topico);
        }

        public string Producer(string chave, string mensagem, string topico)
        {
            return _producerRepository.Producer(chave, mensagem, topico);
        }
    }
}
