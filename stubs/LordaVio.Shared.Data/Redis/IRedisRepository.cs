// The Redis repository the library's caller hands in (its implementation talks to the Redis server).
using System.Threading.Tasks;

namespace LordaVio.Shared.Data.Redis
{
    public interface IRedisRepository
    {
        Task<RedisResultado> AdicionarAsync(RedisResultado resultado);
        Task<RedisResultado> ObterAsync(string key);
    }
}
