/*
 * Key/value setting stored in Mongo, named Chave/Valor in BSON and Key/Value in JSON. Keys pass
 * through Util.ToLowerCase both when set for saving and when set for a search.
 */
namespace LordaVio.Shared.Domain.Entities.Mongo
{
    using System.Diagnostics.CodeAnalysis;
    using Packages.Common.Helpers;
    using MongoDB.Bson.Serialization.Attributes;
    using Newtonsoft.Json;
    using System;
    using System.Resources;

    public class ConfiguracaoGeral : BaseMongo
    {
        [BsonElement("Chave")]
        [JsonProperty("Key")]
        public string Chave { get; set; }

        [BsonElement("Valor")]
        [JsonProperty("Value")]
        public string Valor { get; set; }

        /// <summary>
        /// Saving path: a null, empty or whitespace key throws.
        /// </summary>
        public void PreencherChave(string chave)
        {
            if (string.IsNullOrWhiteSpace(chave))
                throw new Exception("Informe a chave");

            Chave = Util.ToLowerCase(chave);
        }

        /// <summary>
        /// Search path: a blank key sets Chave to null instead of throwing. Any earlier value is
        /// cleared.
        /// </summary>
        public void PreencherChavePesquisa(string chave)
        {
            if (string.IsNullOrWhiteSpace(chave))
            {
                Chave = null;
                return;
            }

            Chave = Util.ToLowerCase(chave);
        }
    }
}
