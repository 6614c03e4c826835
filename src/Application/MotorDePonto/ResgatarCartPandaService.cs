/*
 * Creates a partner e-commerce coupon for a points redemption and returns the audit log entry
 * together with the raw CupomDataModels response. The integration on the entity must exist, be
 * active and have an API key. The log entry is filled and validated first, and the reward's
 * category then selects which of four partner coupon calls runs.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarCartPandaService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly ICartPandaParceiroService _cartPandaParceiroService;
        public ResgatarCartPandaService(ICartPandaParceiroService cartPandaParceiroService)
        {
            _cartPandaParceiroService = cartPandaParceiroService;
        }
        /// <summary>
        /// This is the partner group served by this implementation, read from Settings.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroCartPandaId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            Util.IsNullWithException(obj.Integracao, _localizers, _localizers["nenhumaintegracaorealizada"]);

            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var viewModelLog = new PremioCupomLogViewModel();
            viewModelLog.PreencherCampos(obj, premioPostgreSql);
            viewModelLog.PartnerGroupId = GrupoParceiroId;

            Validations.PremioCupomLogViewModelValidation.Validar(viewModelLog, obj.CodigoCupom);

            var cupom = new CupomDataModels();

            // All four categories lead to a call here, including free shipping, which sends no
            // value. Arguments start with the subdomain and API key, followed by the coupon code
            // and then either the coupon value or the product code.
            if (Util.IsFixed(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _cartPandaParceiroService.AdicionarCupomFixo(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.CodigoCupom, premioPostgreSql.ValorCupom);
            }
            else if (Util.IsDiscount(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _cartPandaParceiroService.AdicionarCupomPorcentagem(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.CodigoCupom, premioPostgreSql.ValorCupom);
            }
            else if (Util.IsFreeShippingAward(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _cartPandaParceiroService.AdicionarCupomFrete(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.CodigoCupom);
            }
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _cartPandaParceiroService.AdicionarCupomProduto(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.CodigoCupom, premioPostgreSql.CodigoProduto);
            }

            // An empty or whitespace id in the partner response counts as a failed creation and
            // raises the coupon-generation error.
            if (string.IsNullOrWhiteSpace(cupom.Id) || Util.IsNull(cupom))
                throw new Exception(_localizers["lberrogerarcupom"]);

            // The partner coupon id is stored on the log entry, which is returned together with
            // the full response object.
            viewModelLog.PartnerCouponId = cupom.Id;

            return new KeyValuePair<PremioCupomLogViewModel, object>(viewModelLog, cupom);
        }
    }
}
