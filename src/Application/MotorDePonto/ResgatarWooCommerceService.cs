/*
 * Turns a points redemption into a single-use WooCommerce coupon for the partner group set in
 * Settings or, for a manually redeemed product award, into a pending approval record. Resgatar
 * validates the integration, fills a coupon log from the redemption and the award, builds the
 * coupon payload and then picks the coupon type from the award category. The returned pair has the
 * log as its key. Its value is either the WooCommerce response or the approval request, and the
 * redemption-type services serialize that value into DetalheVenda.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarWooCommerceService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IWooCommerceService _resgatarService;
        private readonly IPremioAprovarService _premioAprovarService;
        public ResgatarWooCommerceService(IWooCommerceService resgatarService, IPremioAprovarService premioAprovarService)
        {
            _resgatarService = resgatarService;
            _premioAprovarService = premioAprovarService;
        }

        /// <summary>
        /// Redemption-type services compare this with MotorDePonto.PartnerGroupId to pick this
        /// implementation from their injected list.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroWooCommerceId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            MotorDePontoResgateValidation.ValidarIntegracao(obj);
            var logRequest = new PremioCupomLogViewModel();
            logRequest.PreencherCampos(obj, premioPostgreSql);
            logRequest.PartnerGroupId = GrupoParceiroId;

            // The coupon allows one use in total and one per user, cannot be combined with other
            // coupons, and expires fifteen years after Util.DataHoraBrasilia. The amount is the
            // award's ValorCupom passed through Util.RemoveDecimal, and the category branches
            // below set the type.
            CouponModels requestWooCommerce = new CouponModels
            {
                code = obj.CodigoCupom,
                amount = Util.RemoveDecimal(premioPostgreSql.ValorCupom).ToString(),
                individual_use = true,
                usage_limit = "1",
                usage_limit_per_user = "1",
                expiry_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd"),
                description = logRequest.Description,
                enable_free_shipping = false,
                free_shipping = false,
                exclude_sale_items = false,
                minimum_amount = "0",
                maximum_amount = "0",
            };
            // This runs before the category branches, so the manual product path is validated too.
            PremioCupomLogViewModelValidation.Validar(logRequest, obj.CodigoCupom);

            if (Util.IsFixed(premioPostgreSql.PremioCategoriaId))
            {
                //desconto no valor total do pedido
                requestWooCommerce.type = "fixed_cart";
            }
            else if (Util.IsDiscount(premioPostgreSql.PremioCategoriaId))
            {
                requestWooCommerce.type = "percent";
            }
            else if (Util.IsFreeShippingAward(premioPostgreSql.PremioCategoriaId))
            {
                requestWooCommerce.type = "fixed_cart";
                requestWooCommerce.free_shipping = true;
                requestWooCommerce.enable_free_shipping = true;
            }
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId) && obj.Integracao.ResgateManual)
            {
                // Manual product awards do not call WooCommerce. An unapproved approval request is
                // built, and it is stored only when the redemption has no PremioAprovarId yet.
                var aprovarRequest = new PremioAprovarViewModel
                {
                    AccountManager = obj.ResponsavelCadastro,
                    StoreId = obj.MembroPaiId,
                    Active = true,
                    Approved = false,
                    AwardId = premioPostgreSql.Id,
                    PartnerId = GrupoParceiroId,
                    Document = obj.Documento,
                };

                if (!obj.PremioAprovarId.HasValue)
                    _premioAprovarService.Adicionar(aprovarRequest);

                // Callers copy the log's Code into CodigoCupom, so on this path they store no
                // coupon code and their messages show an empty coupon.
                logRequest.Code = null;
                return new KeyValuePair<PremioCupomLogViewModel, object>(logRequest, aprovarRequest);
            }


            // Every case except the manual product branch reaches this call, including product
            // awards without ResgateManual.
            var response = _resgatarService.CouponAdd(obj.Integracao.Dominio, obj.Integracao.ChaveSeguranca, obj.Integracao.ApiKey, requestWooCommerce);
            // A missing response or a blank code ends the redemption with an exception before any
            // caller writes anything.
            if (response == null || string.IsNullOrWhiteSpace(response.Code))
                throw new Exception("Erro ao gerar o cupom, tente novamente.");

            logRequest.PartnerCouponId = response.Id.ToString();

            return new KeyValuePair<PremioCupomLogViewModel, object>(logRequest, response);
        }
    }
}
