/*
 * Root base class that, through its constructor, gives every derived model a Language property set
 * to "pt-br".
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public abstract class BaseLangViewModel
    {
        public BaseLangViewModel()
        {
            Language = "pt-br";
        }

        [JsonProperty("Language")]
        public string Language { get; set; }
    }
}
