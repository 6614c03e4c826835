/*
 * Records an email address unsubscribed from a store, kept in MongoDB with a removed flag and
 * camelCase JSON names. Both setters reject blank input with a Settings required-field message,
 * and the email is stored through Util.ToLowerCase.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class MembroClienteDescadastrado : BaseMongo
    {
        [BsonElement("Email"), JsonProperty("email")]
        public string Email { get; set; }

        [BsonElement("MembroPaiId"), JsonProperty("storeId")]
        public string StoreId { get; set; }

        [BsonElement("Removido"), JsonProperty("removed")]
        public bool Removed { get; set; }

        public void PreencherListarPorMembroPaiId(string membroPaiId) {
            if (string.IsNullOrWhiteSpace(membroPaiId)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Id da loja"));
            StoreId = membroPaiId;
        }

        /// <summary>
        /// Lowercasing here lets entries line up with member emails normalized the same way by
        /// MembroCliente.PreencherListarPorEmail.
        /// </summary>
        public void PreencherListarPorEmail(string email) {
            if (string.IsNullOrWhiteSpace(email)) throw new Exception(Settings.CampoObrigatorioNaoInformado("E-mail"));
            Email = Util.ToLowerCase(email);
        }
    }
}
