/*
 * Mongo log entry that records an IP, a token and a message. It is stamped at construction with
 * Util.DataHoraBrasilia and marked active.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using Packages.Common.Helpers;
    using MongoDB.Bson.Serialization.Attributes;
    using Newtonsoft.Json;

    public class LogTicket : BaseMongo
    {
        public LogTicket()
        {
            DateRegister = Util.DataHoraBrasilia;
            Active = true;
        }

        /// <summary>
        /// BSON and JSON names match the property names for all three fields.
        /// </summary>
        [BsonElement("Ip")]
        [JsonProperty("Ip")]
        public string Ip { get; set; }

        [BsonElement("Token")]
        [JsonProperty("Token")]
        public string Token { get; set; }

        [BsonElement("Message")]
        [JsonProperty("Message")]
        public string Message { get; set; }
    }
}
