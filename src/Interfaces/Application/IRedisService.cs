/*
 * Declares Redis access over StackExchange.Redis. It offers async add-or-update and get of
 * RedisResultado by key, synchronous string set and get through RedisViewModel, and the
 * IConnectionMultiplexer itself.
 */
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.ViewModels;
using StackExchange.Redis;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IRedisService
    {
        Task<RedisResultado> AdicionarOuAtualizarAsync(RedisResultado resultado);
        Task<RedisResultado> ObterAsync(string key);
        IConnectionMultiplexer Connection { get; }
        void StringSet(RedisViewModel model);
        string StringGet(RedisViewModel model);
    }
}
