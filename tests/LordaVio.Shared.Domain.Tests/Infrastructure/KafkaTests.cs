/*
 * Checks that KafkaService hands producing and consuming straight to its repositories and returns
 * their results unchanged. The setups match exact arguments, so any other argument would get Moq's
 * default. Assert.Same requires the very consumer instance the repository returned.
 */
using Confluent.Kafka;
using LordaVio.Shared.Domain.Interfaces.Repositories.Kafka;
using LordaVio.Shared.Domain.Services;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Infrastructure
{
    public class KafkaTests
    {
        [Fact]
        public void O_produtor_e_o_consumidor_chegam_aos_seus_repositorios()
        {
            var leitor = Mock.Of<IConsumer<string, string>>();
            var produtor = new Mock<IProducerRepository>();
            produtor.Setup(x => x.Producer("pedido-1", "{\"valor\":120}", "pedidos")).Returns("pedidos@0");
            var consumidor = new Mock<IConsumerRepository>();
            consumidor.Setup(x => x.Consumer("motor-de-pontos", "pedidos")).Returns(leitor);
            var kafka = new KafkaService(consumidor.Object, produtor.Object);

            Assert.Equal("pedidos@0", kafka.Producer("pedido-1", "{\"valor\":120}", "pedidos"));
            Assert.Same(leitor, kafka.Consumer("motor-de-pontos", "pedidos"));
        }
    }
}
