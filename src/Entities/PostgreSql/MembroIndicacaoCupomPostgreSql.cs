/*
 * Maps the referral coupon held by a store member, identified by store and document, to
 * public.membroindicacaocupom.
 */
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("membroindicacaocupom", Schema = "public")]
    public class MembroIndicacaoCupomPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("PartnerId"), JsonIgnore]
        public Guid ParceiroId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Coupon")]
        public string Cupom { get; set; }
        
        public void PreencherCupom(MembroIndicacaoCupomPostgreSql obj)
        {
            if (obj == null) throw new Exception("Informe os dados para cadastrar o cupom");
            // A blank coupon gets "INDI" plus the first 6 hex digits of a new Guid without
            // hyphens, 10 characters in all, such as "INDI3f9a2c"; a supplied coupon is kept.
            // Either value is then passed through ToUpperCase.
            Cupom = string.IsNullOrWhiteSpace(obj.Cupom) ? "INDI" + Guid.NewGuid().ToString().Replace("-", "").Substring(0, 6) : obj.Cupom;
            Cupom = Cupom.ToUpperCase();
        }
    }
}
