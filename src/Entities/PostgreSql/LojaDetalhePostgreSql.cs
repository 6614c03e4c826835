/*
 * Holds a store's detail texts, each with a separate Usa variant: regulations, help, a privacy
 * text and customer contact phone and email. It also holds an inactivity time. It inherits
 * BasePostgreSql but, unlike its siblings, has no Table attribute naming a table.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class LojaDetalhePostgreSql : BasePostgreSql
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Regulations")]
        public string Regulamento { get; set; }

        [JsonProperty("RegulationsUsa")]
        public string RegulamentoUsa { get; set; }

        [JsonProperty("Help")]
        public string Ajuda { get; set; }

        [JsonProperty("HelpUsa")]
        public string AjudaUsa { get; set; }

        [JsonProperty("Lgpd")]
        public string Lgpd { get; set; }

        /// <summary>
        /// The privacy text uses the keys Lgpd and GdprUsa, unlike the plain Usa suffix of the
        /// other pairs.
        /// </summary>
        [JsonProperty("GdprUsa")]
        public string GdprUsa { get; set; }

        [JsonProperty("CustomerPhoneContact")]
        public string ContatoTelefonicoCliente { get; set; }

        [JsonProperty("CustomerPhoneContactUsa")]
        public string ContatoTelefonicoClienteUsa { get; set; }

        [JsonProperty("ContactEmailClient")]
        public string ContatoEmailCliente { get; set; }

        [JsonProperty("ContactEmailClientUsa")]
        public string ContatoEmailClienteUsa { get; set; }

        /// <summary>
        /// Stored as a plain long. Nothing here states its unit, so check how callers use it before
        /// changing it.
        /// </summary>
        [JsonProperty("TimeClientInactive")]
        public long TempoClienteInativo { get; set; }
    }
}
