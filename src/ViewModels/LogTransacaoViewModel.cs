/*
 * Filters by store with StartDate and EndDate. Both dates are nullable, so either one can be
 * missing from JSON and then stays null.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogTransacaoViewModel : BaseViewModel
    {
        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }

        [JsonProperty("StartDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("EndDate")]
        public DateTime? EndDate { get; set; }
    }
}
