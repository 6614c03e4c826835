using System;
using StackExchange.Redis;

namespace LordaVio.Shared.Domain.Tests.Infrastructure
{
    /// <summary>
    /// The Redis server of this machine, named as a deployment names it in "FM-lordavioredis" (NiboVindiService reads
    /// it too); one connection for all the tests, as a caller keeps one.
    /// </summary>
    internal static class RedisLocal
    {
        /// <summary>
        /// Connected once per process. If the server is unreachable, the type initializer fails,
        /// and every later use of Conexao throws.
        /// </summary>
        public static readonly IConnectionMultiplexer Conexao = Conectar();

        private static IConnectionMultiplexer Conectar()
        {
            // A value already set by the environment wins. Otherwise the local default is written
            // into the process environment, so every later reader sees it.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("FM-lordavioredis")))
                Environment.SetEnvironmentVariable("FM-lordavioredis", "127.0.0.1:6379");
            return ConnectionMultiplexer.Connect(Environment.GetEnvironmentVariable("FM-lordavioredis"));
        }
    }
}
