/*
 * Reads a listing page by page and publishes each page as a JSON array to a single RabbitMQ queue,
 * which is also the routing key, stopping after the first empty page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.RabbitMq;
using LordaVio.Shared.Packages.Common.Helpers;
using RabbitMQ.Client;

namespace LordaVio.Shared.Domain.Application.ExportarRelatorio
{
    /// <summary>The queue half of a report export: each page goes to the queue, the last one empty.</summary>
    internal static class FilaDeExportacao
    {
        public static void Enviar<T>(Interfaces.Application.IRabbitMqService rabbitMqService, IModel channel, string queue, long offset, long limit, Func<long, long, IEnumerable<T>> listar)
        {
            while (true)
            {
                try
                {
                    var itens = listar(offset, limit).ToList();

                    rabbitMqService.Send(channel, new SendRabbitMq
                    {
                        Queue = queue,
                        RoutingKey = queue,
                        Message = Util.ObjectToJsonString(itens)
                    });

                    // Offset moves forward even for the empty page. With limit 100 and three full
                    // pages, 100, 200, 300 and 400 are printed.
                    offset += limit;
                    Console.WriteLine($"{offset}");
                    // The empty page is sent before the loop ends, so the queue always receives an
                    // empty array last.
                    if (!itens.Any())
                    {
                        break;
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    // Rethrowing ends the export, and pages already sent stay in the queue.
                    throw;
                }
            }
        }
    }
}
