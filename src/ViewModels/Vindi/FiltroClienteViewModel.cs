/*
 * Customer filter with base paging; Preencher copies it into the Vindi model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroClienteViewModel : BaseFiltroVindiViewModel
    {
        /// <summary>
        /// Only Code, Id, Page and PerPage reach result; SortBy and SortOrder are not carried.
        /// </summary>
        public void Preencher(FiltroClienteViewModel filtro, out FiltroClienteVindiModel result)
        {
            result = new FiltroClienteVindiModel
            {
                Code = filtro.Code,
                Id = filtro.Id,
                Page = filtro.Page,
                PerPage = filtro.PerPage
            };
        }
    }
}
