/*
 * Records a partner coupon tied to a parent member and an order, in public.cupomexternoparceiro.
 * PreencherChave builds a lookup key from a CupomExternoParceiroViewModel. The same order, store
 * and coupon always produce the same Chave, whatever the letter case of the order id and coupon.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("cupomexternoparceiro", Schema = "public")]
    public class CupomExternoParceiroPostgreSql : BasePostgreSql
    {
        [JsonProperty("Object")]
        public string Objeto { get; set; }
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("PartnerId")]
        public Guid ParceiroId { get; set; }
        /// <summary>
        /// ParceiroIdEnum is the SettingsEnum.Parceiros value kept beside the Guid ParceiroId;
        /// nothing here keeps the two in step.
        /// </summary>
        [JsonProperty("PartnerIdEnum")]
        public SettingsEnum.Parceiros ParceiroIdEnum { get; set; }
        [JsonProperty("Coupon")]
        public string Cupom { get; set; }
        [JsonProperty("OrderId")]
        public string PedidoId { get; set; }
        [JsonProperty("Key")]
        public string Chave { get; set; }
        [JsonProperty("Validated")]
        public bool Validado { get; set; }
        [JsonProperty("Email")]
        public string Email { get; set; }
        /// <summary>
        /// Reads OrderId, StoreId and Coupon from obj, not from this entity's PedidoId, MembroPaiId
        /// and Cupom. It serializes the three pairs as one JSON object with keys orderId, storeId
        /// and coupon and passes that text to Util.GetMd5Hash. Changing a key name, the lowercasing
        /// or the order of the Add calls changes the serialized text and so every key produced.
        /// </summary>
        public void PreencherChave(CupomExternoParceiroViewModel obj)
        {
            var noSqlReq = new Dictionary<string, string>(0);
            noSqlReq.Add("orderId", Util.ToLowerCase(obj.OrderId));
            noSqlReq.Add("storeId", obj.StoreId.ToString());
            noSqlReq.Add("coupon", Util.ToLowerCase(obj.Coupon));
            this.Chave = Util.GetMd5Hash(JsonConvert.SerializeObject(noSqlReq));
        }
    }
}
