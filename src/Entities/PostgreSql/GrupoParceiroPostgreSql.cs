/*
 * Defines a named partner group for a store, mapped to public.grupoparceiro. It carries a
 * description, a free-text type, a Parceiros enum value exposed in JSON as EnumPartner, and an
 * Ordem serialized as Order.
 */
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("grupoparceiro", Schema = "public")]
    public class GrupoParceiroPostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("EnumPartner")]
        public SettingsEnum.Parceiros ParceiroEnum { get; set; }

        [JsonProperty("Order")]
        public int Ordem { get; set; }
    }
}
