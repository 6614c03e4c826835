/*
 * Holds an approval message text tied to an optional store; the class carries no Table attribute.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class MensagemAprovacao : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid? MembroPaiId { get; set; }

        [JsonProperty("Message")]
        public string Mensagem { get; set; }
    }
}
