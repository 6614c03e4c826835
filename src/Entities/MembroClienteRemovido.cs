/*
 * Records a client document removed from a store in MongoDB, with camelCase JSON names.
 * PreencherId derives the record Id from the document and store instead of generating one, and it
 * stamps the registration time.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class MembroClienteRemovido : BaseMongo
    {
        [BsonElement("Documento"), JsonProperty("document")]
        public string Document { get; set; }

        [BsonElement("MembroPaiId"), JsonProperty("storeId")]
        public string StoreId { get; set; }

        /// <summary>
        /// JsonIgnore overrides the JSON name, so this count is never serialized.
        /// </summary>
        [JsonProperty("totalRecords"), JsonIgnore]
        public long TotalRegistros { get; set; }

        public void PreencherListarPorMembroPaiId(string membroPaiId) {
            if (string.IsNullOrWhiteSpace(membroPaiId)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Id da loja"));
            StoreId = membroPaiId.ToString();
        }

        public void PreencherListarPorDocumento(string documento) {
            if (string.IsNullOrWhiteSpace(documento)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Documento"));
            documento = Util.ToReplaceCpfCnpj(documento);
            Document = documento;
        }

        /// <summary>
        /// Normalizes the document taken from obj but uses obj.StoreId as it is. The hashed text
        /// looks like document:123|storeId:abc, so the Id changes whenever either part changes.
        /// DateRegister is reset on every call.
        /// </summary>
        public void PreencherId(MembroClienteRemovido obj) {
            Document = Util.ToReplaceCpfCnpj(obj.Document);
            var texto = $"document:{Document}|storeId:{obj.StoreId}";
            DateRegister = Util.DataHoraBrasilia;
            Id = Util.GetMd5Hash(texto);
        }
    }
}
