namespace LordaVio.Shared.Domain.Application
{
    using LordaVio.Shared.Data.Redis;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Packages.Common.Helpers;
    using Newtonsoft.Json;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Classe de serviço redis.
    /// </summary>
    /// <seealso cref="IRedisService" />
    public class RedisService : IRedisService
    {
        private readonly IRedisRepository _redisRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedisService"/> class.
        /// </summary>
        /// <param name="redisRepository">The redis repository.</param>
        public RedisService(IRedisRepository redisRepository)
        {
            _redisRepository = redisRepository;
        }

        /// <summary>
        /// Adicionars the or update asynchronous.
        /// </summary>
        /// <param name="resultado">The resultado.</param>
        /// <exception cref="Exception">Informe a chave e valor.</exception>
        public async Task<RedisResultado> AdicionarOuAtualizarAsync(RedisResultado resultado)
        {
            // Key and value are both required, and the check runs before encoding so a missing
            // value is never passed to ToBase64.
            if (Util.IsNull(resultado.Key) || Util.IsNull(resultado.Value))
            {
                throw new Exception("Informe a chave e valor.");
            }

            // Values are stored encoded, so anything written here must be read through ObterAsync
            // to get the original text back.
            resultado.Value = Util.ToBase64(resultado.Value);
            return await _redisRepository.AdicionarAsync(resultado);
        }

        /// <summary>
        /// Obters the asynchronous.
        /// </summary>
        /// <param name="key">The key.</param>
        public async Task<RedisResultado> ObterAsync(string key)
        {
            var resposta = await _redisRepository.ObterAsync(key);
            // The response is checked before decoding, so Base64ToString is never reached with a
            // null response.
            Util.IsNullWithException(resposta, "Nenhum registro encontrado.");
            resposta.Value = Util.Base64ToString(resposta.Value);
            return resposta;
        }
    }
}
