/*
 * Logging contract with Trace and Info levels, which take a message and an optional object, and an
 * Error level, which takes an exception and an optional message.
 */
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogManagerService
    {
        void Trace(string message, object obj = null);
        void Info(string message, object obj = null);
        void Error(Exception exception, string message = null);
    }
}
