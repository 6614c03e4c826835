/*
 * Request data for removing a member identified by document and store. Nullable RemoveFromProgram
 * keeps an absent value distinct from false.
 */
using Newtonsoft.Json;
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MembroClienteRemoverViewModel : BaseViewModel
    {
        [JsonProperty("Document")]
        public string Document { get; set; }

        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }

        [JsonProperty("RemoveFromProgram")]
        public bool? RemoveFromProgram { get; set; }
    }
}
