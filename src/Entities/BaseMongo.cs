/*
 * Base for entities stored in MongoDB. Each property maps to a Portuguese element name in the
 * database and an English name in JSON. A new instance starts active and with a fresh ObjectId.
 * The Preencher helpers fill Id, DateRegister and Active from caller input before the entity is
 * used.
 */
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Packages.ResourceManager;
using LordaVio.Shared.Packages.Common.Configurations;
using Newtonsoft.Json;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;
using DomainSettings = LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Entities
{
    public class BaseMongo : BaseGeral
    {
        public BaseMongo()
        {
            Active = true;
        }

        /// <summary>
        /// A new ObjectId is generated for every instance, even one built only to hold query
        /// values. JsonIgnore keeps it out of JSON despite the JsonProperty name.
        /// </summary>
        [BsonElement("_id"), BsonId]
        [JsonProperty("_id")]
        [JsonIgnore]
        public ObjectId _id { get; set; } = ObjectId.GenerateNewId();

        [BsonElement("Id")]
        [JsonProperty("Id")]
        public string Id { get; set; }

        [BsonElement("Ativo")]
        [JsonProperty("Active")]
        public bool Active { get; set; } = true;

        [BsonElement("DataCadastro"), BsonDateTimeOptions(Kind = DateTimeKind.Utc)]
        [JsonProperty("DateRegister")]
        public DateTime DateRegister { get; set; }

        [BsonElement("ResponsavelCadastro")]
        [JsonProperty("AccountManager")]
        public string AccountManager { get; set; }

        [BsonElement("ResponsavelAlteracao")]
        [JsonProperty("AnswerChange")]
        public string AnswerChange { get; set; }

        [BsonElement("DataAlteracao")]
        [JsonProperty("DataChange")]
        public DateTime? DataChange { get; set; }

        [JsonIgnore]
        public string Sql { get; set; }

        [JsonIgnore]
        public string Parametros { get; set; }

        [JsonIgnore]
        public int SqlConnection { get; set; }

        /// <summary>
        /// BsonIgnore keeps Language out of the stored document, so it only travels through JSON.
        /// </summary>
        [BsonIgnore]
        [JsonProperty("Language")]
        public string Language { get; set; }        
        
        /// <summary>
        /// A blank id throws a localized required-field message. Any other text that does not parse
        /// as a GUID leaves the parsed value at the empty Guid, and the id is then replaced by a
        /// new random GUID. For example, "abc" becomes a fresh GUID string, while a valid GUID is
        /// kept as given.
        /// </summary>
        public void PreencherListarPorId(string id, string language = null)
        {
            if (string.IsNullOrWhiteSpace(id)) 
                throw new Exception(RManagerLang.CampoObrigatorio(language, "Id", "Id"));

            Guid.TryParse(id, out var _id);

            if (_id == new Guid())
            {
                _id = Guid.NewGuid();
                id = _id.ToString();
            }

            Id = id;
        }

        public void PreencherListarPorData(DateTime data)
        {
            // The default DateTime stands for "no date given", so DateRegister is left unchanged
            // in that case.
            if (data != new DateTime())
            {
                DateRegister = data;
            }
        }

        /// <summary>
        /// Only ever sets Active to false, never back to true. The name test is case-insensitive
        /// because of ToUpper, so "Premio Nome" counts as a match. Zero or negative Points also
        /// deactivates.
        /// </summary>
        public void PreencherAtivo(Premio obj)
        {
            if(string.IsNullOrWhiteSpace(obj.Name) ||
                obj.Name.ToUpper().Contains("SEM NOME") ||
                obj.Name.ToUpper().Contains("NONE") ||
                obj.Name.ToUpper().Contains("NOME") ||
                obj.Points <= 0)
                Active = false;
        }
    }
}
