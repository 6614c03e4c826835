/*
 * Abstract base for the Sqlite entities. Each new instance gets a string Id from
 * Guid.NewGuid().ToString(), 36 characters with hyphens, and DataCadastro from
 * Util.DataHoraBrasilia.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.Sqlite
{
    public abstract class BaseSqlite
    {
        public BaseSqlite()
        {
            Id = Guid.NewGuid().ToString();
            DataCadastro = Util.DataHoraBrasilia;
        }
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("DateRegister")]
        public DateTime DataCadastro { get; set; }
    }
}
