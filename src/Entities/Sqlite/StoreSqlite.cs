/*
 * Does not extend BaseSqlite, so Id stays null and ExpireAt stays DateTime.MinValue until set.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class StoreSqlite
    {
        public string Id { get; set; }
        public DateTime ExpireAt { get; set; }
    }
}
