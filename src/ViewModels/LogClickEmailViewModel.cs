/*
 * Carries a total for one click type, and Json.NET writes Tipo under the name Type.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogClickEmailViewModel 
    {
        [JsonProperty("Type")]
        public string Tipo { get; set; }

        [JsonProperty("Total")]
        public long Total { get; set; }
    }
}
