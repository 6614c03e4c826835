/*
 * Payment-profile filter that adds a required customer id to the base paging; Preencher copies it
 * into the Vindi model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroPerfilDePagamentoViewModel : BaseFiltroVindiViewModel
    {
        /// <summary>
        /// Non-nullable, so when omitted it is 0; the JSON name is capitalized, unlike the base
        /// fields.
        /// </summary>
        [JsonProperty("CustomerId")]
        public long CustomerId { get; set; }

        /// <summary>
        /// Copies Code, Id, Page, PerPage and CustomerId from filtro.
        /// </summary>
        public void Preencher(FiltroPerfilDePagamentoViewModel filtro, out FiltroPerfilDePagamentoVindiModel result)
        {
            result = new FiltroPerfilDePagamentoVindiModel
            {
                Code = filtro.Code,
                Id = filtro.Id,
                Page = filtro.Page,
                PerPage = filtro.PerPage,
                CustomerId = filtro.CustomerId
            };
        }
    }
}
