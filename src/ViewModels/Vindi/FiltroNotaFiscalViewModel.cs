/*
 * Invoice filter that adds customer, bill, store and app to the base paging; Preencher copies it
 * into the Vindi model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroNotaFiscalViewModel : BaseFiltroVindiViewModel
    {
        /// <summary>
        /// Nullable, so an unset customer or bill stays null rather than 0 in result.
        /// </summary>
        public long? CustomerId { get; set; }
        public long? BillId { get; set; }
        public Guid StoreId { get; set; }
        public SettingsEnum.App AppId { get; set; }

        /// <summary>
        /// Copies Code, Id, paging, CustomerId and BillId from filtro. StoreId, AppId and the sort
        /// settings never reach result.
        /// </summary>
        public void Preencher(FiltroNotaFiscalViewModel filtro, out FiltroNotaFiscalVindiModel result)
        {
            result = new FiltroNotaFiscalVindiModel
            {
                Code = filtro.Code,
                Id = filtro.Id,
                Page = filtro.Page,
                PerPage = filtro.PerPage,
                CustomerId = filtro.CustomerId,
                BillId = filtro.BillId
            };
        }
    }
}
