/*
 * Publishes a keyed message to a Kafka topic and returns a string.
 */
namespace LordaVio.Shared.Domain.Interfaces.Repositories.Kafka
{
    public interface IProducerRepository
    {
        string Producer(string chave, string mensagem, string topico);
    }
}
