/*
 * Redeems a reward as a coupon in a Simplo7 store. Resgatar requires an active integration with an
 * API key, then builds and validates a coupon log. It creates the coupon through
 * ISimplo7ParceiroService, choosing the call from the reward category. The Id the partner returns
 * is stored on the log as PartnerCouponId. The log and the raw partner response are returned
 * together as a key/value pair. Every failure surfaces as an exception carrying a localized
 * message.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarSimplo7Service : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly ISimplo7ParceiroService _simplo7ParceiroService;
        public ResgatarSimplo7Service(ISimplo7ParceiroService simplo7ParceiroService)
        {
            _simplo7ParceiroService = simplo7ParceiroService;
        }

        /// <summary>
        /// Read from Settings, this id is also stamped on each coupon log as PartnerGroupId, which
        /// ties the log to Simplo7.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroSimplo7Id;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // A null integration, an inactive one and one without an API key all raise the same
            // localized message.
            obj.Integracao.IsNullWithException(_localizers, _localizers["nenhumaintegracaorealizada"]);
            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var cupomLog = new PremioCupomLogViewModel();
            cupomLog.PreencherCampos(obj, premioPostgreSql);
            cupomLog.PartnerGroupId = GrupoParceiroId;
            // Validation runs before any partner call, so a log or coupon code that fails it never
            // reaches Simplo7.
            PremioCupomLogViewModelValidation.Validar(cupomLog, obj.CodigoCupom);

            // If the category matches none of the four checks below, no partner call is made and
            // this fresh model goes to the Id check unchanged.
            var retorno = new CupomRetonoModels();
            // Simplo7 calls take the security key, the API key, the coupon code and the log's
            // Name. Fixed and percentage coupons add ValorCupom, free shipping adds nothing more,
            // and product awards add CodigoProduto.
            if (premioPostgreSql.PremioCategoriaId.IsFixed())
            {
                retorno = _simplo7ParceiroService
                    .AdicionarCupomFixo(obj.Integracao.ChaveSeguranca, obj.Integracao.ApiKey, obj.CodigoCupom, cupomLog.Name, premioPostgreSql.ValorCupom);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsDiscount())
            {
                retorno = _simplo7ParceiroService
                    .AdicionarCupomPorcentagem(obj.Integracao.ChaveSeguranca, obj.Integracao.ApiKey, obj.CodigoCupom, cupomLog.Name, premioPostgreSql.ValorCupom);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsFreeShippingAward())
            {
                retorno = _simplo7ParceiroService
                    .AdicionarCupomFrete(obj.Integracao.ChaveSeguranca, obj.Integracao.ApiKey, obj.CodigoCupom, cupomLog.Name);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsProductAward())
            {
                retorno = _simplo7ParceiroService
                    .AdicionarCupomProduto(obj.Integracao.ChaveSeguranca, obj.Integracao.ApiKey, obj.CodigoCupom, cupomLog.Name, premioPostgreSql.CodigoProduto);
            }

            // A blank partner Id counts as a failed coupon creation, and no log is returned.
            if (string.IsNullOrWhiteSpace(retorno.Id) || retorno.IsNull())
                throw new Exception(_localizers["lberrogerarcupom"]);

            // The log carries the Simplo7 coupon id. The response is returned as object, which
            // lets this method match the same interface signature as other partners.
            cupomLog.PartnerCouponId = retorno.Id;
            return new KeyValuePair<PremioCupomLogViewModel, object>(cupomLog, retorno);
        }
    }
}
