/*
 * Holds an interaction-history entry for a store (MembroPaiId, sent as StoreId) with Responsavel
 * and Descricao under English JSON names. New instances start with Ativo set to true.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    public class HistoricoDeInteracao : BasePostgreSql        
    {
        public HistoricoDeInteracao()
        {
            Ativo = true;
        }

        [JsonProperty(PropertyName = "StoreId")]
        public Guid MembroPaiId { get; set; }


        [JsonProperty(PropertyName = "Responsible")]
        public string Responsavel { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Descricao { get; set; }
    }
}
