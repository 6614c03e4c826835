/*
 * MongoDB-mapped postal code record, with the code itself stored as a number. ZipCodes is a
 * transient pair, neither stored nor serialized. PreencherListarPorCeps fills it with a start and
 * an end code, while PreencherListarPorCep sets the single ZipCode. Both helpers pass the input
 * through Util.ToReplaceCpfCnpj and Util.ToLong before storing it.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities
{
    public class Cep : BaseMongo
    {
        public Cep()
        {
            // The list is created here so the Preencher helpers can Add to it without a null
            // check.
            ZipCodes = new List<long>();
        }

        [JsonProperty("ZipCode")]
        [BsonElement("ZipCode")]
        public long ZipCode { get; set; }

        [BsonIgnore]
        [JsonIgnore]
        public IList<long> ZipCodes { get; set; }

        [JsonProperty("Address")]
        [BsonElement("Address")]
        public string Address { get; set; }

        [JsonProperty("City")]
        [BsonElement("City")]
        public string City { get; set; }

        [JsonProperty("District")]
        [BsonElement("District")]
        public string District { get; set; }

        [JsonProperty("State")]
        [BsonElement("State")]
        public string State { get; set; }

        [JsonProperty("Capital")]
        [BsonElement("Capital")]
        public string Capital { get; set; }

        [JsonProperty("Region")]
        [BsonElement("Region")]
        public string Region { get; set; }

        [JsonProperty("Country")]
        [BsonElement("Country")]
        public string Country { get; set; }

        [JsonProperty("CountryCode")]
        [BsonElement("CountryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("Ibge")]
        [BsonElement("Ibge")]
        public string Ibge { get; set; }
       

        public void PreencherListarPorCeps(string inicio, string fim)
        {
            // Both ends are required, and one shared required-field message is thrown if either is
            // blank.
            if (string.IsNullOrWhiteSpace(inicio) || string.IsNullOrWhiteSpace(fim))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Cep de início e fim"));

            inicio = Util.ToReplaceCpfCnpj(inicio);
            fim = Util.ToReplaceCpfCnpj(fim);

            // The start is added before the end, so index 0 holds the start and index 1 the end.
            // Calling the method again appends two more entries instead of replacing them.
            ZipCodes.Add(Util.ToLong(inicio));
            ZipCodes.Add(Util.ToLong(fim));
        }

        public void PreencherListarPorCep(string cep)
        {
            if (string.IsNullOrWhiteSpace(cep))
                throw new Exception(Settings.CampoObrigatorioNaoInformado("Cep"));

            cep = Util.ToReplaceCpfCnpj(cep);

            // Overwrites any earlier ZipCode, and ZipCodes is left untouched.
            ZipCode = Util.ToLong(cep);
        }
    }
}
