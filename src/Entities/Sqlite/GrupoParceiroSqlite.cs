/*
 * A partner group with its name, store count and type. Ativo is an int, not a bool, and starts at
 * 0 because no constructor sets it.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public class GrupoParceiroSqlite : BaseSqlite
    {
        [JsonProperty("Name")]
        public string Nome { get; set; }
        [JsonProperty("Quantity")]
        public int QuantidadeLoja { get; set; }
        [JsonProperty("Type")]
        public string Tipo { get; set; }
        [JsonProperty("Active")]
        public int Ativo { get; set; }
    }
}
