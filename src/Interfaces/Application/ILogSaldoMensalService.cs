/*
 * Contract for LogSaldoMensal documents: add, update, remove, a long Total for a request document,
 * and a listing whose skip defaults to 1 and limit to 20.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using MongoDB.Bson;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogSaldoMensalService
    {
        void Remover(LogSaldoMensal document);
        long Total(LogSaldoMensal request);
        IList<LogSaldoMensal> Listar(LogSaldoMensal log, int skip = 1, int limit = 20);
        void Adicionar(LogSaldoMensal log);
        void Atualizar(LogSaldoMensal log);
    }
}
