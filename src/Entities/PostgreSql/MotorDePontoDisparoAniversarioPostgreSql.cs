/*
 * Maps rows of public.motordepontodisparoaniversario, each for one store, document and birthday.
 * Each row has flags for the send and the email send, plus contact fields and paging values. It
 * declares its own long Id and Ativo rather than deriving from BasePostgreSql. PreencherChave
 * builds Chave as a deterministic hash of the normalized document, store id and birthday, so the
 * same three inputs give the same key.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("motordepontodisparoaniversario", Schema = "public")]
    public class MotorDePontoDisparoAniversarioPostgreSql
    {
        [JsonProperty(PropertyName = "Id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty(PropertyName = "Document")]
        public string Documento { get; set; }

        [JsonProperty(PropertyName = "Birthday")]
        public DateTime DataAniversario { get; set; }

        [JsonProperty(PropertyName = "Send")]
        public bool Enviado { get; set; }

        [JsonProperty(PropertyName = "SendEmail")]
        public bool EnviadoEmail { get; set; }

        [JsonProperty(PropertyName = "Remark")]
        public string Observacao { get; set; }

        [JsonProperty(PropertyName = "DateRegister")]
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// Offset and Limit are serialized along with the record, unlike Disponiveis and
        /// ResponsavelCadastro.
        /// </summary>
        [JsonProperty(PropertyName = "Offset")]
        public int Offset { get; set; } 

        [JsonProperty(PropertyName = "Limit")]
        public int Limit { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over the JsonProperty name, so Disponiveis is neither
        /// written nor read as Available.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "Available")]
        public bool Disponiveis { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "FirstName")]
        public string PrimeiroNome { get; set; }

        [JsonProperty(PropertyName = "Key")]
        public string Chave { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public bool Ativo { get; set; }

        [JsonIgnore]
        public string ResponsavelCadastro { get; set; }

        
        /// <summary>
        /// Overwrites Chave only; it does not copy documento, membroPaiId or birthday into
        /// Documento, MembroPaiId or DataAniversario.
        /// </summary>
        public void PreencherChave(string documento, Guid membroPaiId, DateTime birthday)
        {
            // Documents are normalized with ToReplaceCpfCnpj before hashing, so differently
            // formatted inputs that normalize to the same text share a key.
            documento = LordaVio.Shared.Packages.Common.Helpers.Util.ToReplaceCpfCnpj(documento);
            var dict = new Dictionary<string, string>(0);
            // DateTime.ToString() follows the current culture and includes the time of day, so the
            // same date gives matching keys only when the same culture and the same time part are
            // used.
            dict.Add("birthday", birthday.ToString());
            dict.Add("storeId", membroPaiId.ToString());
            dict.Add("document", documento);
            // The dictionary keeps insertion order here, so the hashed text is
            // {"birthday":...,"storeId":...,"document":...}, and adding the keys in a different
            // order would change every key.
            this.Chave = LordaVio.Shared.Packages.Common.Helpers.Util.GetMd5Hash(JsonConvert.SerializeObject(dict));
        }
    }
}
