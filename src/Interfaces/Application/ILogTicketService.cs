/*
 * Contract for LogTicket documents. Adicionar and Delete take the document, while Listar takes a
 * LogTicketViewModel and returns a Resultado.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using MongoDB.Bson;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogTicketService
    {
        void Adicionar(LogTicket document);
        Resultado Listar(LogTicketViewModel request);
        void Delete(LogTicket document);
    }
}
