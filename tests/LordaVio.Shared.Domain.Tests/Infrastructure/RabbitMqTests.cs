/*
 * Runs a message-queue service against a live RabbitMQ broker, using the test's own send and
 * receive repositories. Two orders are serialized to JSON and published to a queue with a fresh
 * name. The test checks that the count drops by one on each read and that the orders come back in
 * publish order. A third read must give null. It also checks that the connection carries the
 * application name and version it was opened with, and that the log connection is open. The queue
 * is deleted in finally, so a failed assertion leaves nothing behind.
 */
using System;
using System.Text;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.RabbitMq;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Infrastructure
{
    public class RabbitMqTests
    {
        /// <summary>The caller's send repository: declares the queue and publishes on the default exchange, confirmed by the broker.</summary>
        private sealed class Envio : ISendRepository
        {
            public void Send(IModel channel, SendRabbitMq send, IBasicProperties basicProperties = null)
            {
                // Publisher confirms must be switched on before publishing, or
                // WaitForConfirmsOrDie has nothing to wait for.
                channel.ConfirmSelect();
                // The queue is declared durable, non-exclusive and not auto-deleted, so it
                // outlives the connection until it is deleted explicitly.
                channel.QueueDeclare(send.Queue, true, false, false, send.Arguments);
                // The default exchange "" routes by matching the routing key against queue names.
                // MessageArray wins whenever it is set; Message is UTF-8 encoded only when
                // MessageArray is null.
                channel.BasicPublish("", send.RoutingKey, basicProperties, send.MessageArray ?? Encoding.UTF8.GetBytes(send.Message));
                // Blocks for up to five seconds for the broker's acknowledgement; a nack or a
                // timeout closes the channel and throws.
                channel.WaitForConfirmsOrDie(TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>The caller's receive repository: takes the next message of the queue, if any.</summary>
        private sealed class Recebimento : IReceiveRepository
        {
            /// <summary>
            /// Counts only messages ready for delivery on that queue.
            /// </summary>
            public long GetMessageCount(IModel channel, string queue) => channel.MessageCount(queue);

            public string Receive(IModel channel, SendRabbitMq send)
            {
                // With autoAck true the broker drops the message as soon as it is handed over, so
                // each call removes at most one; an empty queue gives null.
                var mensagem = channel.BasicGet(send.Queue, true);
                // An empty queue yields null rather than an empty string.
                return mensagem == null ? null : Encoding.UTF8.GetString(mensagem.Body.ToArray());
            }
        }

        private sealed class Pedido
        {
            public int Numero { get; set; }
            public string Loja { get; set; }
        }

        [Fact]
        public void As_mensagens_enviadas_a_fila_sao_contadas_e_recebidas_na_ordem_e_depois_nao_ha_mais()
        {
            // The service is handed the two repositories above.
            var rabbit = new RabbitMqService(new Recebimento(), new Envio());
            // The name and version given here are what the last assertions expect to find in the
            // connection's client properties.
            var conexao = rabbit.RabbitConnectionViewModel("lordavio testes", "1.0.0");
            // The GUID in "N" format makes the name unique, so leftover messages from other runs
            // can't change the counts.
            var fila = conexao.QueueCadastroLoja("teste-" + Guid.NewGuid().ToString("N"));
            using (var log = rabbit.GetConnectionLog(conexao))
            using (var principal = rabbit.GetConnection(conexao))
            using (var canal = principal.CreateModel())
            {
                try
                {
                    foreach (var pedido in new[] { new Pedido { Numero = 1, Loja = "azul" }, new Pedido { Numero = 2, Loja = "verde" } })
                    {
                        // Each order is sent separately and waits for its confirm, so both are on
                        // the queue before it is counted.
                        rabbit.Send(canal, new SendRabbitMq { Queue = fila, Message = JsonConvert.SerializeObject(pedido) }, rabbit.GetSetBasicProperties(canal, true));
                    }

                    Assert.Equal(2, rabbit.GetMessageCount(canal, fila));
                    var primeiro = rabbit.Receive<Pedido>(canal, new SendRabbitMq { Queue = fila });
                    // One auto-acknowledged read takes the count from 2 to 1.
                    Assert.Equal(1, rabbit.GetMessageCount(canal, fila));
                    var segundo = rabbit.Receive<Pedido>(canal, new SendRabbitMq { Queue = fila });
                    // Compared as tuples, so the order of arrival matters as well as the content.
                    Assert.Equal(new[] { (1, "azul"), (2, "verde") }, new[] { (primeiro.Numero, primeiro.Loja), (segundo.Numero, segundo.Loja) });
                    // The queue is empty by now, so this read must give null.
                    Assert.Null(rabbit.Receive<Pedido>(canal, new SendRabbitMq { Queue = fila }));
                    Assert.Equal(("lordavio testes", "1.0.0"), (principal.ClientProperties["application-name"], principal.ClientProperties["version"]));
                    Assert.True(log.IsOpen);
                }
                finally
                {
                    // Needed because the queue is durable and not auto-deleted; without this it
                    // would stay on the broker.
                    canal.QueueDelete(fila);
                }
            }
        }
    }
}
