/*
 * Logs a birthday e-mail to a member of a store in public.loganiversariante, with its content,
 * recipient, send flag, message and message id.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("loganiversariante", Schema = "public")]
    public class LogAniversariante : BasePostgreSql
    {
        /// <summary>
        /// New entries start active.
        /// </summary>
        public LogAniversariante()
        {
            Ativo = true;
        }

        [JsonProperty("Content")]
        public string Conteudo { get; set; }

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
    }
}
