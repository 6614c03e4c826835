/*
 * Records the reasons a parent member gave for a cancellation, stored in public.cancelamento. Each
 * listed reason is one bool, with free-text Observacao and NovaPlataforma beside them. Several
 * reasons may be true at once, and unset flags stay false.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("cancelamento", Schema = "public")]
    public class CancelamentoPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("VeryExpensive")]
        public bool AcheiCaro { get; set; }
        [JsonProperty("HaveAnotherSupplier")]
        public bool TenhoOutroFornecedor { get; set; }
        [JsonProperty("ShopBankrupt")]
        public bool LojaFaliu { get; set; }
        /// <summary>
        /// The JSON name stays "ChangePlataform" as written; renaming it changes the wire format.
        /// </summary>
        [JsonProperty("ChangePlataform")]
        public bool MudeiDePlataforma { get; set; }
        [JsonProperty("NotInterestedAnymore")]
        public bool NaoTenhoMaisInteresse { get; set; }
        [JsonProperty("LimitationsOnServices")]
        public bool LimitacoesDeServicos { get; set; }
        [JsonProperty("Note")]
        public string Observacao { get; set; }
        [JsonProperty("NewPlatform")]
        public string NovaPlataforma { get; set; }
    }
}
