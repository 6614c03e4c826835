/*
 * Carries one domain name on top of the BaseViewModel defaults.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class BlackListViewModel : BaseViewModel
    {
        [JsonProperty("Domain")]
        public string Domain { get; set; }
    }
}
