/*
 * Mongo document for a partner group with a name and a type. The constructor stamps DateRegister
 * with Util.DataHoraBrasilia and marks the record active.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using Packages.Common.Helpers;
    using MongoDB.Bson.Serialization.Attributes;
    using Newtonsoft.Json;

    public class GrupoParceiro : BaseMongo
    {
        public GrupoParceiro()
        {
            DateRegister = Util.DataHoraBrasilia;
            Active = true;
        }

        [BsonElement("Nome")]
        [JsonProperty("Name")]
        public string Nome { get; set; }

        [BsonElement("Tipo")]
        [JsonProperty("Type")]
        public string Tipo { get; set; }
    }
}
