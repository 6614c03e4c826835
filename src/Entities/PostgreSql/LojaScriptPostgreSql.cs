/*
 * Maps the public.lojascript table: a Script text with its ScriptId, linked through MembroPaiId
 * and a partner Guid, serialized under English JSON names.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojascript", Schema = "public")]
    public class LojaScriptPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("PartnerId")]
        public Guid ParceiroId { get; set; }

        [JsonProperty("ScriptId")]
        public string ScriptId { get; set; }

        [JsonProperty("Script")]
        public string Script { get; set; }
    }
}
