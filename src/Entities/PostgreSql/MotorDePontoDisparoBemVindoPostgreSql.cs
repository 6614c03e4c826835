/*
 * Maps rows of public.motordepontodisparobemvindo, each for one store, document and partner group.
 * Each row has flags for the send and the email send, plus contact fields and paging values. Like
 * the birthday record, it declares its own long Id and Ativo. PreencherChave derives Chave as an
 * MD5 hash of the normalized document, store id and partner group id, so repeating the same three
 * inputs gives the same key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("motordepontodisparobemvindo", Schema = "public")]
    public class MotorDePontoDisparoBemVindoPostgreSql
    {
        /// <summary>
        /// The constructor is what sets Campos to *; the DefaultValue attribute on the property
        /// does not assign anything by itself.
        /// </summary>
        public MotorDePontoDisparoBemVindoPostgreSql()
        {
            Campos = "*";
        }


        [JsonProperty(PropertyName = "Id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty(PropertyName = "Document")]
        public string Documento { get; set; }

        [JsonProperty(PropertyName = "PartnerGroupId")]
         public Guid GrupoParceiroId { get; set; }

        [JsonProperty(PropertyName = "Send")]
        public bool Enviado { get; set; }

        [JsonProperty(PropertyName = "SendEmail")]
        public bool EnviadoEmail { get; set; }

        [JsonProperty(PropertyName = "Remark")]
        public string Observacao { get; set; }

        [JsonProperty(PropertyName = "DateRegister")]
        public DateTime DataCadastro { get; set; }

        [JsonProperty(PropertyName = "Offset")]
        public int Offset { get; set; }

        [JsonProperty(PropertyName = "Limit")]
        public int Limit { get; set; }

        /// <summary>
        /// JsonIgnore overrides the Available name, so this flag never appears in JSON in either
        /// direction.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "Available")]
        public bool Disponiveis { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "FirstName")]
        public string PrimeiroNome { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Nome { get; set; }

        [JsonProperty(PropertyName = "Key")]
        public string Chave { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public bool Ativo { get; set; }

        [JsonIgnore]
        public string ResponsavelCadastro { get; set; }

        /// <summary>
        /// Kept out of JSON, so its value is set only in code and is * unless a caller changes it.
        /// </summary>
        [JsonIgnore]
        [DefaultValue("*")]
        public string Campos { get; set; }


        /// <summary>
        /// Sets Chave only and leaves Documento, MembroPaiId and GrupoParceiroId as they were.
        /// </summary>
        public void PreencherChave(string documento, Guid membroPaiId, Guid grupoParceiroId)
        {
            // Same normalization as the birthday key, so formatting differences that
            // ToReplaceCpfCnpj removes do not change the hash.
            documento = LordaVio.Shared.Packages.Common.Helpers.Util.ToReplaceCpfCnpj(documento);
            var dict = new Dictionary<string, string>(0);
            dict.Add("partnerGroupId", grupoParceiroId.ToString());
            dict.Add("storeId", membroPaiId.ToString());
            dict.Add("document", documento);
            // The hashed JSON is {"partnerGroupId":...,"storeId":...,"document":...} in insertion
            // order. Guids print in a culture-independent form, so unlike the birthday key, this
            // one does not depend on the current culture.
            this.Chave = LordaVio.Shared.Packages.Common.Helpers.Util.GetMd5Hash(JsonConvert.SerializeObject(dict));
        }
    }
}
