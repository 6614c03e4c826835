/*
 * Declares two entities with the same shape, each holding a Documento, a MembroPaiId and a string
 * Objeto. They are mapped to two separate tables, public.membroclientelocal and
 * public.membroclientelocalupload.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("membroclientelocal", Schema = "public")]
    public class MembroClienteLocal : BasePostgreSql
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Object")]
        public string Objeto { get; set; }
    }

    [Table("membroclientelocalupload", Schema = "public")]
    public class MembroClienteLocalUpload : BasePostgreSql
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Object")]
        public string Objeto { get; set; }
    }
}
