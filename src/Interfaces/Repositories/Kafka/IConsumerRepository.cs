/*
 * Supplies a Kafka consumer for a given consumer group id and topic.
 */
using Confluent.Kafka;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Kafka
{
    public interface IConsumerRepository
    {
        IConsumer<string, string> Consumer(string grupoId, string topico);
    }
}
