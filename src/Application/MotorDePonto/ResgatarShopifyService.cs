/*
 * Redeems a reward as a coupon on a Shopify store. It checks the store's integration, builds and
 * validates a coupon log model, then asks the Shopify partner service to create a discount code
 * suited to the reward category. The code that comes back becomes the log's PartnerCouponId. The
 * method returns the log model paired with the coupon model, so the caller receives both.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarShopifyService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IShopifyParceiroService _shopifyParceiroService;

        public ResgatarShopifyService(IShopifyParceiroService shopifyParceiroService)
        {
            _shopifyParceiroService = shopifyParceiroService;
        }

        /// <summary>
        /// Partner group id read from settings; Resgatar stamps it on each log model it builds.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroShopifyId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // A null integration fails first; an inactive integration or a blank ApiKey then fails
            // with the same localized message, because the key is needed for the Shopify call.
            obj.Integracao.IsNullWithException(_localizers, _localizers["nenhumaintegracaorealizada"]);
            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey)) throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var model = new PremioCupomLogViewModel();
            model.PreencherCampos(obj, premioPostgreSql);
            model.PartnerGroupId = GrupoParceiroId;

            // Validation of the model and the requested code happens before any Shopify call is
            // made.
            PremioCupomLogViewModelValidation.Validar(model, obj.CodigoCupom);

            // The key and subdomain come from the store's integration, and the API version comes
            // from an environment variable.
            var configuracaoModels = new ConfiguracaoModels
            {
                ApiKey = obj.Integracao.ApiKey,
                Hostname = obj.Integracao.SubdominioParceiro,
                Version = MSSettings.GetEnvironmentVariable("versaoshopifyapi")
            };

            var cupomModels = new CupomModels { DiscountCode = new DiscountCodeCupomModels { Code = obj.CodigoCupom } };
            // The code starts as obj.CodigoCupom, and each branch replaces it with the code the
            // partner service returns. A category that matches none of the four branches keeps the
            // requested code and makes no Shopify call.
            if (premioPostgreSql.PremioCategoriaId.IsFixed())
                cupomModels.DiscountCode.Code = _shopifyParceiroService.AdicionarCupomValorFixo(configuracaoModels, cupomModels.DiscountCode.Code, (double)premioPostgreSql.ValorCupom);
            else if (premioPostgreSql.PremioCategoriaId.IsDiscount())
                cupomModels.DiscountCode.Code = _shopifyParceiroService.AdicionarCupomPorcentagem(configuracaoModels, cupomModels.DiscountCode.Code, (double)premioPostgreSql.ValorCupom);
            else if (premioPostgreSql.PremioCategoriaId.IsFreeShippingAward())
                cupomModels.DiscountCode.Code = _shopifyParceiroService.AdicionarCupomFreteGratis(configuracaoModels, cupomModels.DiscountCode.Code);
            else if (premioPostgreSql.PremioCategoriaId.IsProductAward())
                cupomModels.DiscountCode.Code = _shopifyParceiroService.AdicionarCupomProduto(configuracaoModels, cupomModels.DiscountCode.Code, premioPostgreSql.CodigoProduto.ToLong(), (double)premioPostgreSql.ValorCupom);

            // Throws the localized coupon-error message when the resulting code is blank or Errors
            // is set.
            if (cupomModels.IsNull() || string.IsNullOrWhiteSpace(cupomModels.DiscountCode.Code) || cupomModels.Errors != null) throw new Exception(_localizers["lberrogerarcupom"]);
            model.PartnerCouponId = cupomModels.DiscountCode.Code;

            return new KeyValuePair<PremioCupomLogViewModel, object>(model, cupomModels);
        }
    }
}
