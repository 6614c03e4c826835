/*
 * Redeems a reward as a coupon in a Yampi store. Resgatar requires an active integration with an
 * API key, then fills and validates a coupon log tagged with the Yampi partner group. It asks
 * IYampiParceiroService to create the coupon, using a call picked by the reward category. The
 * coupon id is read from the response's Data.Id and copied onto the log. The log and the full
 * response go back as a key/value pair. Every failure is thrown as an exception with a localized
 * message.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;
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
    public class ResgatarYampiService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IYampiParceiroService _yampiParceiroService;
        public ResgatarYampiService(IYampiParceiroService yampiParceiroService)
        {
            _yampiParceiroService = yampiParceiroService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroYampiId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // A null integration, an inactive one and one with a blank API key all end in the same
            // "no integration" message.
            obj.Integracao.IsNullWithException(_localizers, _localizers["nenhumaintegracaorealizada"]);
            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var cupomLog = new PremioCupomLogViewModel();
            cupomLog.PreencherCampos(obj, premioPostgreSql);
            cupomLog.PartnerGroupId = GrupoParceiroId;
            // The log and coupon code are validated before any request is sent to Yampi.
            PremioCupomLogViewModelValidation.Validar(cupomLog, obj.CodigoCupom);

            // When no category branch matches, this fresh model reaches the Data.Id check without
            // any partner call.
            var retorno = new CupomModels();
            // Each Yampi call takes the partner subdomain, the API key and the security key, in
            // that order, plus the coupon code. Unlike Simplo7, no coupon name is passed. Fixed
            // and percentage coupons add ValorCupom, product awards add CodigoProduto, and free
            // shipping adds nothing more.
            if (premioPostgreSql.PremioCategoriaId.IsFixed())
            {
                retorno = _yampiParceiroService
                    .AdicionarCupomFixo(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, obj.CodigoCupom, premioPostgreSql.ValorCupom);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsDiscount())
            {
                retorno = _yampiParceiroService
                    .AdicionarCupomPorcentagem(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, obj.CodigoCupom, premioPostgreSql.ValorCupom);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsFreeShippingAward())
            {
                retorno = _yampiParceiroService
                    .AdicionarCupomFrete(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, obj.CodigoCupom);
            }
            else if (premioPostgreSql.PremioCategoriaId.IsProductAward())
            {
                retorno = _yampiParceiroService
                    .AdicionarCupomProduto(obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, obj.CodigoCupom, premioPostgreSql.CodigoProduto);
            }

            // The Yampi response wraps the coupon in Data. A blank Data.Id is treated as a failed
            // creation.
            if (string.IsNullOrWhiteSpace(retorno.Data.Id) || retorno.IsNull())
                throw new Exception(_localizers["lberrogerarcupom"]);

            // PartnerCouponId links the local log to the coupon created at Yampi.
            cupomLog.PartnerCouponId = retorno.Data.Id;
            return new KeyValuePair<PremioCupomLogViewModel, object>(cupomLog, retorno);
        }
    }
}
