/*
 * Models a reward that a store offers for points, stored in MongoDB with Portuguese element names
 * and camelCase JSON. The required setters throw with a Settings required-field message. The name,
 * image and store helpers skip blank input instead. NormalizarDados bundles the id, active, name
 * and image rules into one call.
 */
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class Premio : BaseMongo
    {
        [BsonElement("MembroPaiId"), JsonProperty("storeId")]
        public string StoreId { get; set; }

        [BsonElement("Nome"), JsonProperty("name")]
        public string Name { get; set; }

        [BsonElement("Descricao"), JsonProperty("description")]
        public string Description { get; set; }

        [BsonElement("EmDestaque"), JsonProperty("highlighted")]
        public bool Highlighted { get; set; }

        [BsonElement("Pontos"), JsonProperty("points")]
        public decimal Points { get; set; }

        [BsonElement("CodigoProduto"), JsonProperty("productCode")]
        public string ProductCode { get; set; }

        [BsonElement("Sku"), JsonProperty("sku")]
        public string Sku { get; set; }

        [BsonElement("OutroTipo"), JsonProperty("anotherType")]
        public string AnotherType { get; set; }

        [BsonElement("UrlImagem"), JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [BsonElement("Imagem"), JsonProperty("image")]
        public string Image { get; set; }

        [BsonElement("LinkImagem"), JsonProperty("imageLink")]
        public string ImageLink { get; set; }

        [BsonElement("Cupom"), JsonProperty("coupon")]
        public bool Coupon { get; set; }

        [BsonElement("PremioCategoriaId"), JsonProperty("categoryAwardId")]
        public string CategoryAwardId { get; set; }

        [BsonElement("ValorCupom"), JsonProperty("couponValue")]
        public decimal CouponValue { get; set; }

        [BsonElement("Percentual"), JsonProperty("percentage")]
        public bool Percentage { get; set; }

        public void PreencherListarPorMembroPaiId(string membroPaiId) {
            // Only null is rejected. An empty store id passes, unlike the blank checks in the
            // other setters.
            if (membroPaiId == null) throw new Exception(Settings.CampoObrigatorioNaoInformado("Id da loja"));
            StoreId = membroPaiId;
        }

        public void PreencherListarPorId(string id) {
            if (string.IsNullOrWhiteSpace(id)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Id"));
            Id = id;
        }

        public void PreencherPremioCategoriaId(string premioCategoriaId) {
            if (string.IsNullOrWhiteSpace(premioCategoriaId)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Categoria"));
            CategoryAwardId = premioCategoriaId;
        }

        public void PreencherCodigo(string codigo) {
            if (string.IsNullOrWhiteSpace(codigo)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Código"));
            ProductCode = codigo;
        }

        public void PreencherSku(string sku) {
            if (string.IsNullOrWhiteSpace(sku)) throw new Exception(Settings.CampoObrigatorioNaoInformado("Sku"));
            Sku = sku;
        }

        public void PreencherAtivo(Premio obj) {
            // Can only turn Active off, never on. It does so when the name is blank, when its
            // upper-case form contains SEM NOME, NONE or NOME, or when Points is zero or less. A
            // reward named Caneca with 0 points becomes inactive, while with 10 points Active is
            // left as it is.
            if (string.IsNullOrWhiteSpace(obj.Name) || obj.Name.ToUpper().Contains("SEM NOME") || obj.Name.ToUpper().Contains("NONE") || obj.Name.ToUpper().Contains("NOME") || obj.Points <= 0) Active = false;
        }

        public void PreencherImagem(Premio obj) {
            // Reads obj but writes this, so a non-blank obj.Image is not copied onto this
            // instance.
            if (string.IsNullOrWhiteSpace(obj.Image)) Image = Settings.SemImagem;
        }

        public void PreencherNome(Premio obj) {
            if (!string.IsNullOrWhiteSpace(obj.Name)) Name = obj.Name.ToLower();
        }

        public void PreencherMembroPaiId(string membroPaiId) {
            // Blank ids are ignored here and any current StoreId is kept.
            if (!string.IsNullOrWhiteSpace(membroPaiId)) StoreId = membroPaiId;
        }

        /// <summary>
        /// Assigns a new Guid string to premio.Id only when that Id is null or empty. It then
        /// applies the PreencherAtivo, PreencherNome and PreencherImagem rules, reading premio's
        /// values but setting Active, Name and Image on this instance. Passing this instance
        /// applies every step to a single object.
        /// </summary>
        public void NormalizarDados(Premio premio) {
            if (string.IsNullOrEmpty(premio.Id)) premio.Id = Guid.NewGuid().ToString();
            if (string.IsNullOrWhiteSpace(premio.Name) || premio.Name.ToUpper().Contains("SEM NOME") || premio.Name.ToUpper().Contains("NONE") || premio.Name.ToUpper().Contains("NOME") || premio.Points <= 0) Active = false;
            if (!string.IsNullOrWhiteSpace(premio.Name)) Name = premio.Name.ToLower();
            if (string.IsNullOrWhiteSpace(premio.Image)) Image = Settings.SemImagem;
        }
    }
}
