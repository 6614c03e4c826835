/*
 * Holds a store's payment history for one subscription. The list of charges lives in two forms:
 * Assinaturas as objects and Assinatura as a JSON string. PreencherAssinatura turns the list into
 * the string and PreencherAssinaturas turns the string back into the list. Each Preencher method
 * reads from the passed instance and writes to this one.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class HistoricoPagamentoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Starting with an empty list lets PreencherAssinatura call Any() on a fresh instance.
        /// </summary>
        public HistoricoPagamentoPostgreSql()
        {
            Assinaturas = new List<ObjetoHistoricoPagamentoPostgreSql>(0);
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Key")]
        public string Chave { get; set; }

        [JsonProperty("PartnerCreationDate")]
        public DateTime DataCriacaoParceiro { get; set; }

        [JsonProperty("RenewalDate")]
        public DateTime? DataRenovacao { get; set; }

        [JsonProperty("SignatureId")]
        public string AssinaturaId { get; set; }

        [JsonProperty("PlanCode")]
        public string CodigoPlano { get; set; }

        [JsonProperty("Suspended")]
        public bool Suspensa { get; set; }

        [JsonProperty("Signature")]
        public string Assinatura { get; set; }

        [JsonProperty("Invoice")]
        public string Fatura { get; set; }

        [JsonProperty("Signatures")]
        public IList<ObjetoHistoricoPagamentoPostgreSql> Assinaturas { get; set; }

        /// <summary>
        /// Hashes the text "{MembroPaiId}.{AssinaturaId}" with Util.GetMd5Hash. A null AssinaturaId
        /// interpolates as empty text, so the input becomes the Guid followed by a dot.
        /// </summary>
        public void PreencherChave(HistoricoPagamentoPostgreSql postgreSql)
        {
            Chave = Util.GetMd5Hash($"{postgreSql.MembroPaiId}.{postgreSql.AssinaturaId}");
        }

        /// <summary>
        /// An empty list is stored as the literal "[]"; otherwise Util.ObjectToJsonString
        /// serializes it.
        /// </summary>
        public void PreencherAssinatura(HistoricoPagamentoPostgreSql postgreSql)
        {
            Assinatura = postgreSql.Assinaturas.Any() ? Util.ObjectToJsonString(postgreSql.Assinaturas) : "[]";
        }

        /// <summary>
        /// Resets the list first, so a null, empty or whitespace Assinatura leaves an empty list
        /// rather than stale entries.
        /// </summary>
        public void PreencherAssinaturas(HistoricoPagamentoPostgreSql postgreSql)
        {
            Assinaturas = new List<ObjetoHistoricoPagamentoPostgreSql>(0);
            if (!string.IsNullOrWhiteSpace(postgreSql.Assinatura))
            {
                // Replaces the list with whatever Newtonsoft.Json parses from the stored string.
                Assinaturas = JsonConvert.DeserializeObject<List<ObjetoHistoricoPagamentoPostgreSql>>(postgreSql.Assinatura);
            }
        }
    }
}
