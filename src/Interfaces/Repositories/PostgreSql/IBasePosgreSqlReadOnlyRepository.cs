/*
 * Declares logging hooks only: Error takes an exception and an optional message, while Trace and
 * Info take a message and an optional object.
 */
using System;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql
{
    public interface IBasePosgreSqlReadOnlyRepository
    {
        void Error(Exception exception, string message = null);
        void Trace(string message, object obj = null);
        void Info(string message, object obj = null);
    }
}
