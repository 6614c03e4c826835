/*
 * Base class for SQL entities that gives each one an id, an active flag, registration and change
 * audit fields and a language, serialized to JSON under English names.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace LordaVio.Shared.Domain.Entities
{
    public class BaseSqlServer
    {
        [JsonProperty("Id")]
        public Guid Id { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; } = true;

        [BsonDateTimeOptions(Kind = DateTimeKind.Utc), JsonProperty("DateRegister")]
        public DateTime DataCadastro { get; set; } = Util.DataHoraBrasilia;

        [Required, JsonProperty("AccountManager")]
        public string ResponsavelCadastro { get; set; }

        [JsonProperty("AnswerChange")]
        public string ResponsavelAlteracao { get; set; }

        [JsonProperty("DataChange")]
        public DateTime? DataAlteracao { get; set; }

        [JsonProperty("Language")]
        public string Language { get; set; }

        /// <summary>
        /// Field initializers run before this body, so both assign these; each new instance ends up
        /// active and stamped with Util.DataHoraBrasilia as read here.
        /// </summary>
        public BaseSqlServer() {
            DataCadastro = Util.DataHoraBrasilia;
            Ativo = true;
        }
    }
}
