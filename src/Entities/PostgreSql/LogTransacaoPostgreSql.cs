/*
 * Records one change to a store's data in the logtransacao table: the table name, who made it and
 * when. Unlike the sibling entities, it does not inherit BasePostgreSql and sets its own Id. The
 * raw Transacao text and TotalRegistros are excluded from JSON, while the ItemsTransacao
 * dictionary serializes under the key Transaction.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("logtransacao", Schema = "public")]
    public class LogTransacaoPostgreSql
    {

        public LogTransacaoPostgreSql()
        {
            Id = Guid.NewGuid();
            // Both constructors take the time from Util.DataHoraBrasilia. DataTransacao therefore
            // reflects when the object was built unless it is reassigned.
            DataTransacao = Util.DataHoraBrasilia;
        }

        public LogTransacaoPostgreSql(string tabela, Guid membroPaiId, string responsavelTransacao, string transacao)
        {
            Id = Guid.NewGuid();
            MembroPaiId = membroPaiId;
            Tabela = tabela;
            DataTransacao = Util.DataHoraBrasilia;
            ResponsavelTransacao = responsavelTransacao;
            Transacao = transacao;
            // Only this constructor initializes ItemsTransacao. The parameterless one leaves it
            // null until it is assigned or deserialized.
            ItemsTransacao = new Dictionary<string, object>(0);
        }

        [JsonProperty("Id")]
        public Guid Id { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("Table")]
        public string Tabela { get; set; }

        [JsonProperty("TransactionDate")]
        public DateTime DataTransacao { get; set; }

        [JsonProperty("ResponsibleTransaction")]
        public string ResponsavelTransacao { get; set; }

        /// <summary>
        /// JsonIgnore overrides the JsonProperty name, so the key TransactionObject is neither
        /// written nor read.
        /// </summary>
        [JsonProperty("TransactionObject")]
        [JsonIgnore]
        public string Transacao { get; set; }

        [JsonProperty("Transaction")]
        public IDictionary<string, object> ItemsTransacao { get; set; }

        [JsonProperty("totalRecords")]
        [JsonIgnore]
        public long TotalRegistros { get; set; }
    }
}
