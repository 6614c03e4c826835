// Stand-in: the in-memory data of the outside services (shop platforms, ERPs, billing, finance) whose clients stubs/ replaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Data
{
    /// <summary>
    /// One store shared by every stand-in client: a shop is known by its platform and its key (token, api key,
    /// subdomain...), and holds its records by kind ("customers", "orders", "coupons", "products", "scripts", "credits").
    /// Tests and the example register shops and their data here; the stand-ins read and write the same records.
    /// </summary>
    public static class PartnerStore
    {
        private static readonly object _lock = new object();
        private static readonly HashSet<string> _shops = new HashSet<string>();
        private static readonly Dictionary<string, List<object>> _records = new Dictionary<string, List<object>>();
        private static long _lastId;

        private static string Shop(string platform, string key) => platform + "|" + key;

        public static void RegisterShop(string platform, string key)
        {
            lock (_lock) _shops.Add(Shop(platform, key));
        }

        public static bool IsKnown(string platform, string key)
        {
            lock (_lock) return !string.IsNullOrEmpty(key) && _shops.Contains(Shop(platform, key));
        }

        /// <summary>A new id, unique across all stand-ins.</summary>
        public static long NextId()
        {
            lock (_lock) return ++_lastId;
        }

        public static T Add<T>(string platform, string key, string kind, T record)
        {
            lock (_lock)
            {
                var k = Shop(platform, key) + "|" + kind;
                if (!_records.TryGetValue(k, out var list)) _records[k] = list = new List<object>();
                list.Add(record);
                return record;
            }
        }

        public static List<T> List<T>(string platform, string key, string kind)
        {
            lock (_lock)
                return _records.TryGetValue(Shop(platform, key) + "|" + kind, out var list) ? list.OfType<T>().ToList() : new List<T>();
        }

        public static bool Remove<T>(string platform, string key, string kind, Func<T, bool> match)
        {
            lock (_lock)
                return _records.TryGetValue(Shop(platform, key) + "|" + kind, out var list) && list.RemoveAll(o => o is T t && match(t)) > 0;
        }

        /// <summary>One page of a list (page counts from 1).</summary>
        public static List<T> Page<T>(IEnumerable<T> items, int page, int pageSize)
            => items.Skip(Math.Max(page - 1, 0) * pageSize).Take(pageSize).ToList();
    }
}
