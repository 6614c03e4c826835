/*
 * Contract for LogBemVindo documents: add, update, and a listing whose skip defaults to 1 (not 0,
 * as in IBlackListEmailService) and whose limit defaults to 20.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogBemVindoService
    {
        IList<LogBemVindo> Listar(LogBemVindo logBemVindo, int skip = 1, int limit = 20);
        void Adicionar(LogBemVindo logBemVindo);
        void Atualizar(LogBemVindo document);
    }
}
