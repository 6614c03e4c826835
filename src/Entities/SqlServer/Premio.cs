/*
 * Prize entity shaped for both persistence and JSON exchange, mostly with camelCase JSON names.
 * Several values exist twice: a Portuguese property that serializes, and an English twin marked
 * JsonIgnore under the same JSON name. Json.NET therefore reads and writes only the serializing
 * one. storeId is bound by the Column attribute to the MembroPaiId column. The paging fields
 * default to page "1" with "100" per page, as strings.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class Premio : BaseSqlServer
    {
        /// <summary>
        /// Column("MembroPaiId") maps this lower-case storeId property to the MembroPaiId column,
        /// while its JSON name stays "storeId". The StoreId property further down differs only in
        /// case and is ignored in JSON.
        /// </summary>
        [JsonProperty("storeId")]
        [Column("MembroPaiId")]
        public Guid storeId { get; set; }
        [JsonProperty("MembroPaiId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("name")]
        public string Nome { get; set; }
        [JsonProperty("description")]
        public string Descricao { get; set; }
        [JsonProperty("highlighted")]
        public bool EmDestaque { get; set; }
        [JsonProperty("points")]
        public decimal Pontos { get; set; }
        [JsonProperty("productCode")]
        public string CodigoProduto { get; set; }
        [JsonProperty("sku")]
        public string Sku { get; set; }
        [JsonProperty("anotherType")]
        public string OutroTipo { get; set; }
        [JsonProperty("imageUrl")]
        public string UrlImagem { get; set; }
        [JsonProperty("image")]
        public string Imagem { get; set; }
        [JsonProperty("imageLink")]
        public string LinkImagem { get; set; }
        [JsonProperty("coupon")]
        public bool Cupom { get; set; }
        /// <summary>
        /// The paging values are strings, not numbers; when nothing is set, parsing them gives page
        /// 1 with 100 items.
        /// </summary>
        [JsonProperty("currentPage")]
        public string PaginaAtual { get; set; } = "1";
        [JsonProperty("totalPerPage")]
        public string TotalPorPagina { get; set; } = "100";
        [JsonProperty("categoryAwardId")]
        public Guid PremioCategoriaId { get; set; }
        [JsonProperty("couponValue")]
        public decimal ValorCupom { get; set; }
        [JsonProperty("percentage")]
        public bool Percentual { get; set; }
        [JsonProperty("memberId")]
        public Guid MembroId { get; set; }
        [JsonProperty("type")]
        public string Tipo { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// JsonIgnore removes StoreId, Points, Image, Name and Type from serialization, so their
        /// JsonProperty names never clash with storeId, Pontos, Imagem, Nome and Tipo. These twins
        /// are filled only by code, not from JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("storeId")]
        public Guid StoreId { get; set; }
        [JsonProperty("awardsId")]
        public Guid AwardsId { get; set; }
        [JsonProperty("categoryId")]
        public Guid CategoryId { get; set; }
        [JsonProperty("regulation")]
        public string Regulation { get; set; }
        /// <summary>
        /// Points is a string while Pontos above is decimal; the JSON "points" value always binds
        /// to Pontos.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("points")]
        public string Points { get; set; }
        [JsonProperty("order")]
        public decimal Order { get; set; }
        [JsonIgnore]
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("typeAward")]
        public string TypeAward { get; set; }
        [JsonIgnore]
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonIgnore]
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("onlineRedemption")]
        public bool OnlineRedemption { get; set; }
        /// <summary>
        /// StartDate and DateExpiration are nullable, so a prize may have no start or end date.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }
        [JsonProperty("dateExpiration")]
        public DateTime? DateExpiration { get; set; }
        [JsonProperty("pointsName")]
        public string PointsName { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        /// <summary>
        /// Value is an int, unlike the decimal ValorCupom.
        /// </summary>
        [JsonProperty("value")]
        public int Value { get; set; }
    }
}
