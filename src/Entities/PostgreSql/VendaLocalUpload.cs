/*
 * Maps public.vendalocalupload, storing a document string and an object string against a store
 * Guid. The JSON keys are English: Document, StoreId and Object.
 */
namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    using Newtonsoft.Json;
    using System.ComponentModel.DataAnnotations.Schema;
    using System;

    [Table("vendalocalupload", Schema = "public")]
    public class VendaLocalUpload : BasePostgreSql
    {
        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Object")]
        public string Objeto { get; set; }
    }
}
