/*
 * One scoring-type row: a text description, a total and an Ordem value exposed as "order".
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class DashboardTipoPontuacoesResultadoViewModel
    {
        [JsonProperty("descriptionType")]
        public string TipoDescricao { get; set; }

        [JsonProperty("total")]
        public long Total { get; set; }

        [JsonProperty("order")]
        public int Ordem { get; set; }
    }
}
