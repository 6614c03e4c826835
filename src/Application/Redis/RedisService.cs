/*
 * Stores and reads values in Redis in two ways. StringSet and StringGet serialize values to JSON
 * and use the IDatabase carried in the caller's RedisViewModel. AdicionarOuAtualizarAsync and
 * ObterAsync go through IRedisRepository and Base64-encode the value on the way in and decode it
 * on the way out. Values written by one pair are meant to be read by the same pair, because the
 * encodings differ.
 */
using System.Threading.Tasks;
using LordaVio.Shared.Data.Redis;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using StackExchange.Redis;

namespace LordaVio.Shared.Domain.Application.Redis
{
    public class RedisService : BaseService, IRedisService
    {
        private readonly IRedisRepository _redisRepository;
        private readonly IConnectionMultiplexer _connection;

        public RedisService(IRedisRepository redisRepository, IConnectionMultiplexer connectionMultiplexer)
        {
            _redisRepository = redisRepository;
            _connection = connectionMultiplexer;
        }
        
        #region Redis Connection Change
        /// <summary>
        /// Exposes the IConnectionMultiplexer injected at construction.
        /// </summary>
        public IConnectionMultiplexer Connection
        {
            get => _connection;
            set => value = _connection;
        }
        #endregion
        
        #region Adicionar

        /// <summary>
        /// Serializes model.Value to JSON and writes it under model.Key in the database supplied by
        /// the model.
        /// </summary>
        public void StringSet(RedisViewModel model)
        {
            var db = model.Database;
            db.StringSetAsync(model.Key, JsonConvert.SerializeObject(model.Value));
        }


        /// <summary>
        /// Returns the raw stored text for model.Key. A missing key converts to a null string.
        /// </summary>
        public string StringGet(RedisViewModel model)
        {
            var db = model.Database;
            var test = db.StringGetAsync(model.Key).Result;

            return test;
        }
        
        /// <summary>
        /// Reads model.Key and deserializes the JSON into T. It returns null when the key is
        /// missing, which matches values written by StringSet.
        /// </summary>
        public T StringGet<T>(RedisViewModel model) where T : class
        {
            var db = model.Database;
            var strg = db.StringGetAsync(model.Key).Result;

            return strg.IsNull ? null : JsonConvert.DeserializeObject<T>(strg);
        }

        /// <summary>
        /// Requires both Key and Value, then Base64-encodes Value before handing it to the
        /// repository. ObterAsync reverses this encoding.
        /// </summary>
        public async Task<RedisResultado> AdicionarOuAtualizarAsync(RedisResultado resultado)
        {
            if (resultado.Key.IsNull() || resultado.Value.IsNull())
                throw new System.Exception(_localizers["informeovalordachave"]);

            resultado.Value = resultado.Value.ToBase64();

            return await _redisRepository.AdicionarAsync(resultado);
        }
        #endregion

        #region Obter
        /// <summary>
        /// Loads by key and checks the result with IsNullWithException before decoding. The Value
        /// is turned from Base64 back into text on the same object that is returned.
        /// </summary>
        public async Task<RedisResultado> ObterAsync(string key)
        {
            var redis = await _redisRepository.ObterAsync(key);
            redis.IsNullWithException(_localizers, _localizers["lbnenhumregistroencontrado"]);
            redis.Value = redis.Value.Base64ToString();

            return redis;
        }
        #endregion

       
    }
}
