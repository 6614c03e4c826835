/*
 * Logs a weekly analysis report e-mail to a member of a store in public.loganalisesemanal. It
 * records send state, message and message id, the serialized object and the report type.
 * PreencherChave builds the key that identifies one report per type, store, e-mail, number and
 * month.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("loganalisesemanal", Schema = "public")]
    public class LogAnaliseSemanal : BasePostgreSql
    {
        /// <summary>
        /// New entries start active.
        /// </summary>
        public LogAnaliseSemanal()
        {
            Ativo = true;
        }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Sent")]
        public bool Enviado { get; set; }

        [JsonProperty("MemberId")]
        public Guid MembroId { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Message")]
        public string Mensagem { get; set; }

        [JsonProperty("MessageId")]
        public string MensagemId { get; set; }

        [JsonProperty("Object")]
        public string Objeto { get; set; }

        [JsonProperty("ReportType")]
        public int TipoRelatorio { get; set; }

        /// <summary>
        /// Hashes JSON of type, storeId, e-mail, number and month with Util.GetMd5Hash into Chave.
        /// The day and time of data are dropped, so two calls with the same other arguments in the
        /// same month and year give the same key.
        /// </summary>
        public void PreencherChave(Guid membroPaiId, string email, int numero, int tipo, DateTime data)
        {
            var objChave = new Dictionary<string, string>();
            objChave.Add("type", tipo.ToString());
            objChave.Add("storeId", membroPaiId.ToString());
            // The e-mail passes through Util.ToLowerCase before hashing.
            objChave.Add("email", Util.ToLowerCase(email));
            objChave.Add("number", numero.ToString());
            // In a .NET custom format the "/" is the current culture's date separator, so the key
            // text depends on the running culture.
            objChave.Add("date", data.ToString("MM/yyyy"));

            Chave = Util.GetMd5Hash(JsonConvert.SerializeObject(objChave));
        }
    }
}
