/*
 * Creates a reward coupon in the store behind IEcomPlusParceiroService when points are redeemed.
 * Resgatar requires an active integration that has an ApiKey. It then builds and validates a
 * PremioCupomLogViewModel and chooses a coupon-creation call from the award category. It returns
 * the log, carrying the partner's coupon code in PartnerCouponId, paired with the coupon model.
 * Any failed precondition or a blank coupon code raises an exception with a localized message.
 */
namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Domain.Validations;
    using System;
    using System.Collections.Generic;
    using LordaVio.Shared.Packages.Common.Configurations;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

    public class ResgatarEcomPlusService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IEcomPlusParceiroService _ecomPlusParceiroService;

        public ResgatarEcomPlusService(IEcomPlusParceiroService ecomPlusParceiroService)
            => _ecomPlusParceiroService = ecomPlusParceiroService;

        /// <summary>
        /// Stamped onto every coupon log this service produces, as PartnerGroupId.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroEcomPlusId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Has to run first, because the next check reads Ativo and ApiKey from Integracao.
            Util.IsNullWithException(obj.Integracao, _localizers, _localizers["nenhumaintegracaorealizada"]);

            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var premioCupomLog = new PremioCupomLogViewModel();
            premioCupomLog.PreencherCampos(obj, premioPostgreSql);
            premioCupomLog.PartnerGroupId = GrupoParceiroId;

            PremioCupomLogViewModelValidation.Validar(premioCupomLog, obj.CodigoCupom);

            // Acumulativo is nullable, and .Value throws InvalidOperationException when it holds
            // no value, so the integration must have this flag set before any coupon call is made.
            var acumulativo = obj.Integracao.Acumulativo.Value;
            // The store's ApiKey is carried to the partner service in the LojaId field of the
            // configuration model.
            var apikey = new ConfiguracaoModels { LojaId = obj.Integracao.ApiKey };
            var cupom = new CupomModels() { ValueName = obj.CodigoCupom };

            // Each branch overwrites ValueName with the code the partner call returns. If no
            // category check matches, no partner call is made and ValueName keeps the requested
            // CodigoCupom.
            if (Util.IsFixed(premioPostgreSql.PremioCategoriaId))
                cupom.ValueName = _ecomPlusParceiroService.AdicionarCupomValorFixo(apikey, cupom.ValueName, premioPostgreSql.ValorCupom, acumulativo);
            else if (Util.IsDiscount(premioPostgreSql.PremioCategoriaId))
                cupom.ValueName = _ecomPlusParceiroService.AdicionarCupomPorcentagem(apikey, cupom.ValueName, premioPostgreSql.ValorCupom, acumulativo);
            else if (Util.IsFreeShippingAward(premioPostgreSql.PremioCategoriaId))
                cupom.ValueName = _ecomPlusParceiroService.AdicionarCupomFreteGratis(apikey, cupom.ValueName, acumulativo);
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
                cupom.ValueName = _ecomPlusParceiroService.AdicionarCupomProduto(apikey, cupom.ValueName, premioPostgreSql.CodigoProduto, acumulativo);

            // A blank returned code or any non-blank Message counts as a failed creation and
            // raises the localized lberrogerarcupom error.
            if (Util.IsNull(cupom) || string.IsNullOrWhiteSpace(cupom.ValueName) || !string.IsNullOrWhiteSpace(cupom.Message))
                throw new Exception(_localizers["lberrogerarcupom"]);

            // Uses the code returned by the partner, which may differ from the requested
            // CodigoCupom.
            premioCupomLog.PartnerCouponId = cupom.ValueName;

            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLog, cupom);
        }
    }
}
