/*
 * Describes a process scheduled for a parent member at a given date, stored in
 * public.agendarprocesso. JSON uses English names, so MembroPaiId travels as "StoreId" and
 * DataAgendamento as "SchedulingDate".
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("agendarprocesso", Schema = "public")]
    public class AgendarProcessoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// Ativo starts true; the new Id and both timestamps come from the BasePostgreSql
        /// constructor, which runs first.
        /// </summary>
        public AgendarProcessoPostgreSql()
        {
            this.Ativo = true;
        }
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        [JsonProperty("Process")]
        public string Processo { get; set; }
        [JsonProperty("SchedulingDate")]
        public DateTime DataAgendamento { get; set; }
    }
}
