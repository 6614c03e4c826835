// A key and its value as the Redis repository keeps them.
namespace LordaVio.Shared.Data.Redis
{
    public class RedisResultado
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
