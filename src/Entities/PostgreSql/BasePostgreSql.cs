/*
 * Base for the PostgreSql entities. Its constructor gives each new instance a fresh Guid Id, marks
 * it active, stamps DataCadastro and DataAlteracao with Util.DataHoraBrasilia and sets Campos to
 * "*". It also carries audit fields and the paging values Offset, Limit and TotalRegistros, which
 * JsonIgnore keeps out of JSON.
 */
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class BasePostgreSql : BaseGeral
    {
        public BasePostgreSql()
        {
            Campos = "*";
            Ativo = true;
            // A new Guid means an entity built in code already has a non-empty Id unless the
            // caller overwrites it.
            Id = Guid.NewGuid();
            DataCadastro = Util.DataHoraBrasilia;
            DataAlteracao = Util.DataHoraBrasilia;
        }
        [JsonProperty("Id")]
        public Guid Id { get; set; }
        [JsonProperty("Active")]
        [DefaultValue(true)]
        public bool Ativo { get; set; }
        [JsonProperty("DateRegister")]
        public DateTime DataCadastro { get; set; }
        [JsonProperty("AccountManager")]
        [Required]
        public string ResponsavelCadastro { get; set; }
        [JsonProperty("AnswerChange")]
        public string ResponsavelAlteracao { get; set; }
        [JsonProperty("DataChange")]
        public DateTime? DataAlteracao { get; set; }
        [JsonProperty("DateRegisterDescription")]
        public string DataCadastroDescricao { get; set; }
        [JsonProperty("DataChangeDescription")]
        public string DataAlteracaoDescricao { get; set; }
        [JsonProperty("UserAgent")]
        public string UserAgent { get; set; }
        /// <summary>
        /// JsonIgnore wins over JsonProperty, so Offset, Limit and TotalRegistros are never written
        /// to JSON or read from it.
        /// </summary>
        [JsonProperty("Offset")]
        [JsonIgnore]
        public long Offset { get; set; }
        [JsonProperty("Limit")]
        [JsonIgnore]
        public long Limit { get; set; }
        [JsonProperty("TotalRecords")]
        [JsonIgnore]
        public long TotalRegistros { get; set; }
        [JsonProperty("Language")]
        public string Language { get; set; }
        [JsonIgnore]
        [DefaultValue("*")]
        public string Campos { get; set; }
        /// <summary>
        /// A default Guid is swapped for a new one, so Id is never left as Guid.Empty. For example,
        /// passing Guid.Empty sets a random Id, while any other Guid is stored as is.
        /// </summary>
        public void PreencherListarPorId(Guid id, string language)
        {
            if (id == default)
            {
                id = Guid.NewGuid();
            }
            this.Id = id;
        }
    }
}
