/*
 * JsonProperty maps MembroPaiId to the JSON key StoreId and Data to Date in both directions.
 */
using System;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RecuperarSenhaTokenViewModel
    {
        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }
        
        [JsonProperty("Date")]
        public DateTime Data { get; set; }
            
    }
}
