/*
 * Maps a store member's statistics to public.membrodetalhe. The counters are held as JSON text in
 * Detalhe and exposed in typed form as Resultado. PreencherConfiguracao serializes a
 * DataMembroDetalhePostgreSql into Detalhe before saving, and PreencherResultado turns a loaded
 * row's text back into the typed object.
 */
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("membrodetalhe", Schema = "public")]
    public class MembroDetalhePostgreSql : BasePostgreSql
    {
        public MembroDetalhePostgreSql()
        {
            // New rows start active; Ativo is declared on BasePostgreSql.
            Ativo = true;
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Document")]
        public string Documento { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? DataNascimento { get; set; }

        [JsonProperty("Name")]
        public string Nome { get; set; }

        [JsonIgnore]
        public string Detalhe { get; set; }

        [JsonProperty("Detail")]
        public DataMembroDetalhePostgreSql Resultado { get; set; }



        public void PreencherConfiguracao(DataMembroDetalhePostgreSql obj)
        {
            // A null object is rejected here with a fixed Portuguese message, unlike
            // MembroClientePostgreSql.PreencherDetalhe, which turns null into empty statistics.
            if (obj == null)
                throw new Exception("Informe as regras que deseja cadastrar.");

            Detalhe = JsonConvert.SerializeObject(obj);
        }

        public void PreencherResultado(MembroDetalhePostgreSql obj)
        {
            if (obj == null)
                return;
            // Blank text on the row yields zeroed counters. The argument's Detalhe is rewritten,
            // and this instance's Detalhe is cleared after reading.
            if (string.IsNullOrWhiteSpace(obj.Detalhe))
                obj.Detalhe = JsonConvert.SerializeObject(new DataMembroDetalhePostgreSql());

            Resultado = JsonConvert.DeserializeObject<DataMembroDetalhePostgreSql>(obj.Detalhe);
            Detalhe = null;
        }
    }

    /// <summary>
    /// Counters and totals that form the JSON stored in Detalhe. The JsonProperty names define that
    /// stored text, so after a rename, older rows would deserialize that counter as zero.
    /// </summary>
    public class DataMembroDetalhePostgreSql
    {
        [JsonProperty("Points")]
        public decimal Pontos { get; set; }

        [JsonProperty("Redemptions")]
        public long Resgates { get; set; }

        [JsonProperty("Purchases")]
        public long Compras { get; set; }

        [JsonProperty("PurchasesTotal")]
        public decimal TotalCompras { get; set; }

        [JsonProperty("Nps")]
        public long Nps { get; set; }

        [JsonProperty("Indications")]
        public long Indicacoes { get; set; }
        
        [JsonProperty("Photos")]
        public long Fotos { get; set; }
               
        [JsonProperty("Coupons")]
        public long Cupons { get; set; }

        [JsonProperty("Depositions")]
        public long Depoimentos { get; set; }

        [JsonProperty("Others")]
        public long Outros { get; set; }
    }
}
