/*
 * Mongo log entry with the same fields as LogBemVindo: a sent flag, the store id, the HTML and the
 * message id. New entries are stamped with Util.DataHoraBrasilia and marked active.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using MongoDB.Bson.Serialization.Attributes;
    using Newtonsoft.Json;

    public class LogSaldoMensal : BaseMongo
    {
        public LogSaldoMensal()
        {
            // Util is fully qualified because its namespace is not imported in this file.
            DateRegister = Packages.Common.Helpers.Util.DataHoraBrasilia;
            Active = true;
        }

        [BsonElement("Enviado")]
        [JsonProperty("Send")]
        public bool Send { get; set; }

        [BsonElement("MembroPaiId")]
        [JsonProperty("StoreId")]
        public string StoreId { get; set; }

        [BsonElement("Html")]
        [JsonProperty("Html")]
        public string Html { get; set; }

        [BsonElement("MensagemId")]
        [JsonProperty("MessageId")]
        public string MessageId { get; set; }
    }
}
