/*
 * Pairs a Redis key and value with the async database handle they belong to.
 */
using StackExchange.Redis;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RedisViewModel
    {
        public string Key { get; set; }
        /// <summary>
        /// Typed as object, so any value can be stored; readers must know its real type.
        /// </summary>
        public object Value { get; set; }
        public IDatabaseAsync Database { get; set; }

    }
}
