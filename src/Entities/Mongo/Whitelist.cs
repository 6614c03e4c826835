/*
 * Mongo document for an allowed domain, stored as "Dominio" in BSON and exposed as "Domain" in
 * JSON.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using MongoDB.Bson.Serialization.Attributes;
    using Newtonsoft.Json;

    public class Whitelist : BaseMongo
    {
        [BsonElement("Dominio")]
        [JsonProperty("Domain")]
        public string Domain { get; set; }
    }
}
