/*
 * Turns a coupon request into an order-level discount price group plus a single-use coupon and
 * passes both, with the partner subdomain and API key, to the injected partner client. Parceiro
 * reports the configured partner group id, and the credit overload is overridden to do nothing.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application.Parceiro
{
    public class BetalabsService : BaseParceiroService, IParceiroService
    {
        private readonly IBetalabsService _betalabsService;

        public BetalabsService(IBetalabsService betalabsService)
        {
            _betalabsService = betalabsService;
        }

        public Guid Parceiro => Settings.GrupoParceiroBetalabsId;

        /// <summary>
        /// Declared without override, so it hides the base's virtual no-op: a call through a
        /// BaseParceiroService reference runs the base version, not this one.
        /// </summary>
        public void Adicionar(CupomParceiroViewModel obj)
        {
            // The discount only applies with a coupon; ValorCupom is both the discount and its
            // maximum amount, and TipoCupom 0 means a fixed amount while any other value means a
            // percentage. Validity runs from today to five years later, in Brasília time,
            // formatted as yyyy-MM-dd.
            var grupoPreco = new GrupoPrecoAddBetalabsModels
            {
                description = obj.Description,
                eligibility = $"coupon_only",
                order_discount = new OrderDiscountGrupoPrecoAddBetalabsModels
                {
                    discount = obj.Store.Resultado.ValorCupom,
                    maximum_discount_amount = obj.Store.Resultado.ValorCupom,
                    type = obj.Store.Resultado.TipoCupom == 0 ? "fixed" : "percent"
                },
                type = "order_discount",
                priority = 1,
                cumulative = false,
                valid_until = Util.DataHoraBrasilia.AddYears(5).ToString("yyyy-MM-dd"),
                valid_from = Util.DataHoraBrasilia.ToString("yyyy-MM-dd")
            };

            // Active coupon limited to one use in total and one per client, with the same
            // five-year window as the price group.
            var cupom = new CupomAddBetalabsModels
            {
                active = 1,
                code = obj.Coupon,
                description = obj.Description,
                max_use = 1,
                max_use_per_client = 1,
                eligibility = $"all",
                valid_until = Util.DataHoraBrasilia.AddYears(5).ToString("yyyy-MM-dd"),
                valid_from = Util.DataHoraBrasilia.ToString("yyyy-MM-dd")
            };

            // A null value means no product-level price group is sent, only the order-level one
            // built above.
            var cupomGrupoPreco = new KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels>(grupoPreco, null);
            _betalabsService.AdicionarCupom(cupom, cupomGrupoPreco, obj.Integration.SubdominioParceiro, obj.Integration.ApiKey);
        }

        public override void Adicionar(CreditoParceiroViewModel creditoParceiroViewModel) { }

    }
}
