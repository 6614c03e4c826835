using System;
using System.Collections.Generic;
using System.Linq;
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
        public void O_que_o_produtor_publica_no_topico_o_consumidor_do_grupo_le_na_ordem()
        {
            var topicos = new Dictionary<string, List<Message<string, string>>>();
            var produtor = new Mock<IProducerRepository>();
            produtor.Setup(x => x.Producer(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns<string, string, string>((chave, mensagem, topico) =>
            {
                var mensagens = topicos.TryGetValue(topico, out var lista) ? lista : topicos[topico] = new List<Message<string, string>>();
                mensagens.Add(new Message<string, string> { Key = chave, Value = mensagem });
                return $"{topico}@{mensagens.Count - 1}";
            });
            var consumidor = new Mock<IConsumerRepository>();
            consumidor.Setup(x => x.Consumer(It.IsAny<string>(), It.IsAny<string>())).Returns<string, string>((grupo, topico) =>
            {
                var lidas = 0;
                var leitor = new Mock<IConsumer<string, string>>();
                leitor.Setup(x => x.Consume(It.IsAny<TimeSpan>())).Returns(() => lidas < topicos[topico].Count ? new ConsumeResult<string, string> { Message = topicos[topico][lidas++] } : null);
                return leitor.Object;
            });
            var kafka = new KafkaService(consumidor.Object, produtor.Object);

            var entregas = new[] { kafka.Producer("pedido-1", "{\"valor\":120}", "pedidos"), kafka.Producer("pedido-2", "{\"valor\":80}", "pedidos") };
            var leitor = kafka.Consumer("motor-de-pontos", "pedidos");
            var lidas = Enumerable.Range(0, 3).Select(_ => leitor.Consume(TimeSpan.Zero)?.Message).ToList();

            Assert.Equal(new[] { "pedidos@0", "pedidos@1" }, entregas);
            Assert.Equal(new[] { ("pedido-1", "{\"valor\":120}"), ("pedido-2", "{\"valor\":80}") }, lidas.Take(2).Select(x => (x.Key, x.Value)));
            Assert.Null(lidas[2]);
        }
    }
}
