using LordaVio.Shared.Data.Redis;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IRedisService
    {
        Task<RedisResultado> AdicionarOuAtualizarAsync(RedisResultado resultado);
        Task<RedisResultado> ObterAsync(string key);
    }
}
