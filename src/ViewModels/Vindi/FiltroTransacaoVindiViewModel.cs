/*
 * Transaction filter that adds optional customer and authorization ids to the base paging;
 * Preencher copies it into the Vindi model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroTransacaoVindiViewModel : BaseFiltroVindiViewModel
    {
        public long? CustomerId { get; set; }
        public long? AuthorizationId { get; set; }

        /// <summary>
        /// Copies Code, Id, paging, CustomerId and AuthorizationId from filtro; a null id stays
        /// null in result. Sort settings are not carried.
        /// </summary>
        public void Preencher(FiltroTransacaoVindiViewModel filtro, out FiltroTransacaoVindiModel result)
        {
            result = new FiltroTransacaoVindiModel
            {
                Code = filtro.Code,
                Id = filtro.Id,
                Page = filtro.Page,
                PerPage = filtro.PerPage,
                CustomerId = filtro.CustomerId,
                AuthorizationId = filtro.AuthorizationId
            };
        }
    }
}
