/*
 * Stores, fetches, deletes and lists ticket logs in MongoDB. Adicionar requires a non-blank
 * Message. Obter requires an Id. Delete calls Obter first, so a delete also needs an Id and acts
 * on the stored document's _id. Listar returns one page together with a total count.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class LogTicketService : ILogTicketService
    {
        private readonly ILogTicketRepository _logTicketRepository;

        public LogTicketService(ILogTicketRepository logTicketRepository)
        {
            _logTicketRepository = logTicketRepository;
        }

        public void Adicionar(LogTicket document)
        {
            if (string.IsNullOrWhiteSpace(document.Message))
                throw new Exception("Informe a mensagem.");

            _logTicketRepository.Adicionar(document);
        }

        public LogTicket Obter(LogTicket log)
        {
            // Only null is rejected here, so an empty Id still reaches the repository.
            if (log.Id == null)
                throw new Exception("Informe o id.");

            return _logTicketRepository.Obter(log);
        }

        public void Delete(LogTicket document)
        {
            // The stored ticket is loaded first because deletion uses its _id, which the caller's
            // document may not carry.
            var ticket = Obter(document);
            if (ticket._id == default)
                throw new Exception("Informe o Id.");

            _logTicketRepository.Deletar(ticket._id);
        }

        public Resultado Listar(LogTicketViewModel request)
        {
            // The filter is an empty LogTicket, so the page and the count cover every ticket,
            // whatever the request contains besides Skip and Limit.
            var result = _logTicketRepository.Listar(new LogTicket(), request.Skip, request.Limit);
            var count = _logTicketRepository.Count(new LogTicket());

            // Unlike the other paged lists, this Resultado also gets the total count.
            return new Resultado(result, count, request.Limit, request.Offset);
        }
    }
}
