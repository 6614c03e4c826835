/*
 * Plan filter with base paging; Preencher copies it into the Vindi model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroPlanoViewModel : BaseFiltroVindiViewModel
    {
        /// <summary>
        /// Only Code, Id, Page and PerPage reach result; SortBy and SortOrder are not carried.
        /// </summary>
        public void Preencher(FiltroPlanoViewModel filtro, out FiltroPlanoVindiModel result)
        {
            result = new FiltroPlanoVindiModel
            {
                Code = filtro.Code,
                Id = filtro.Id,
                Page = filtro.Page,
                PerPage = filtro.PerPage
            };
        }
    }
}
