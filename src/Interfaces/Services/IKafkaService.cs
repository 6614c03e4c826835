/*
 * Kafka contract: Producer sends a keyed string message to a topic and returns a string, and
 * Consumer builds an IConsumer for a group and topic.
 */
using Confluent.Kafka;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IKafkaService
    {
        string Producer(string chave, string mensagem, string topico);
        IConsumer<string, string> Consumer(string grupoId, string topico);
    }
}
