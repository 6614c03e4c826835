/*
 * Adds the integers Skip and Limit and the strings Ip, Token and Message to BaseViewModel.
 * Json.NET binds each under its own name, and both integers stay 0 when absent from JSON.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogTicketViewModel : BaseViewModel
    {
        [JsonProperty("Skip")]
        public int Skip { get; set; }

        [JsonProperty("Limit")]
        public int Limit { get; set; }

        [JsonProperty("Ip")]
        public string Ip { get; set; }

        [JsonProperty("Token")]
        public string Token { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }
    }
}
