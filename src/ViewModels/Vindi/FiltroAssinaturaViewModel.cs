/*
 * Subscription filter that adds customer, store and app to the base paging. It can derive Code
 * from app and store, and copies its values into the Vindi filter model.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class FiltroAssinaturaViewModel : BaseFiltroVindiViewModel
    {
        public long? CustomerId { get; set; }
        public Guid StoreId { get; set; }
        public SettingsEnum.App AppId { get; set; }

        /// <summary>
        /// Same "app:store" format as subscription creation, but a default (empty) StoreId yields
        /// an empty Code instead, so no code query is applied.
        /// </summary>
        public void PreencherCodigo() => Code = StoreId != default ? $"{(int)AppId}:{StoreId}" : "";

        /// <summary>
        /// Reads filtro, not this. Only Code, Id, Page, PerPage and CustomerId are copied; sort
        /// settings, StoreId and AppId are dropped, so PreencherCodigo must run before this.
        /// </summary>
        public void Preencher(FiltroAssinaturaViewModel filtro, out FiltroAssinaturaVindiModel result)
        {
            result = new FiltroAssinaturaVindiModel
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
