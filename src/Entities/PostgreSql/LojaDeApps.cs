/*
 * Maps entries of the public.lojadeapps table. Banners are stored as one JSON string in Banners,
 * while callers work with the typed Itens list. PreencherBanners serializes a list into Banners
 * before storage, and PreencherItens parses a stored Banners string back into Itens and then
 * clears that string. BannersLojaDeApps is one banner, held as Base64 text plus its extension.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojadeapps", Schema = "public")]
    public class LojaDeApps : BasePostgreSql
    {
        public LojaDeApps()
        {
            // New entries start active.
            Ativo = true;
        }

        [JsonProperty(PropertyName = "Url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "Segment")]
        public string Segmento { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Nome { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Descricao { get; set; }

        [JsonProperty(PropertyName = "LongDescription")]
        public string DescricaoLonga { get; set; }

        [JsonProperty(PropertyName = "MainBanner")]
        public string BannerPrincipal { get; set; }

        [JsonProperty(PropertyName = "ExtensionMainBanner")]
        public string BannerPrincipalExtensao { get; set; }

        [JsonProperty(PropertyName = "Banners")]
        public string Banners { get; set; }

        [JsonProperty(PropertyName = "Itens")]
        public IList<BannersLojaDeApps> Itens { get; set; }


        /// <summary>
        /// Serializes obj.Itens, not this.Itens, into this.Banners. A null obj throws with the
        /// localized msginformearegra message, and a null Itens list is written as the JSON text
        /// null.
        /// </summary>
        public void PreencherBanners(LojaDeApps obj, IDictionary<string, string> localizers)
        {
            if (obj == null)
            {
                throw new Exception(localizers["msginformearegra"]);                
            }

            this.Banners = JsonConvert.SerializeObject(obj.Itens);
        }

        /// <summary>
        /// Reads obj.Banners but fills this.Itens. A null obj returns at once and leaves both
        /// objects untouched.
        /// </summary>
        public void PreencherItens(LojaDeApps obj)
        {
            if(obj == null)
            {
                return;
            }

            // A blank string is replaced by an empty JSON array, so the deserializer always gets
            // valid JSON and yields an empty list.
            if(string.IsNullOrWhiteSpace(obj.Banners))
            {
                obj.Banners = JsonConvert.SerializeObject(new List<string>(0));
            }

            Itens = JsonConvert.DeserializeObject<IList<BannersLojaDeApps>>(obj.Banners);
            // Covers a stored text of null, which deserializes to null, so Itens is never null
            // after this method runs on a non-null obj.
            Itens = Itens ?? new List<BannersLojaDeApps>(0);
            // Drops the raw JSON once it has been parsed; with x.PreencherItens(x), the object
            // ends up holding only the typed list.
            obj.Banners = null;
        }
    }


    /// <summary>
    /// Its only constructor takes parameters, so Json.NET builds instances by matching bannerBase64
    /// and extension to the JSON properties of the same names.
    /// </summary>
    public class BannersLojaDeApps
    {
        public BannersLojaDeApps(string bannerBase64, string extension)
        {
            this.BannerBase64 = bannerBase64;
            this.Extension = extension;
        }

        [JsonProperty(PropertyName = "BannerBase64")]
        public string BannerBase64 { get; set; }

        [JsonProperty(PropertyName = "Extension")]
        public string Extension { get; set; }
        
    }
}
