/*
 * Creates a partner e-commerce coupon for a points redemption and returns the audit log entry
 * paired with the raw partner response. The entity's integration must exist, be active and carry
 * an API key. The log entry is filled and validated before any remote call is made, and the
 * reward's category then decides which coupon endpoint is called.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class ResgatarBetalabsService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IBetalabsService _betalabsService;
        public ResgatarBetalabsService(IBetalabsService betalabsService)
        {
            _betalabsService = betalabsService;
        }
        /// <summary>
        /// This is the partner group this redemption implementation answers for, read from
        /// Settings.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroBetalabsId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            Util.IsNullWithException(obj.Integracao, _localizers, _localizers["nenhumaintegracaorealizada"]);

            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var viewModelLog = new PremioCupomLogViewModel();
            viewModelLog.PreencherCampos(obj, premioPostgreSql);
            viewModelLog.PartnerGroupId = GrupoParceiroId;

            Validations.PremioCupomLogViewModelValidation.Validar(viewModelLog, obj.CodigoCupom);

            var cupom = new ResultadoCupomModels();

            // Categories are tested in the order fixed, discount, free shipping, product. Free
            // shipping is refused with the coupon-generation error, because no partner call is
            // made for it here. Calls pass the coupon code, then the value or product code, the
            // reward name, the subdomain and the API key, in that order.
            if (Util.IsFixed(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _betalabsService.AdicionarCupomFixo(obj.CodigoCupom, premioPostgreSql.ValorCupom, premioPostgreSql.Nome,
                    obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey);
            }
            else if (Util.IsDiscount(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _betalabsService.AdicionarCupomPorcentagem(obj.CodigoCupom, premioPostgreSql.ValorCupom, premioPostgreSql.Nome,
                    obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey);
            }
            else if (Util.IsFreeShippingAward(premioPostgreSql.PremioCategoriaId))
            {
                throw new Exception(_localizers["lberrogerarcupom"]);
            }
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                cupom = _betalabsService.AdicionarCupomProduto(obj.CodigoCupom, premioPostgreSql.CodigoProduto, premioPostgreSql.Nome,
                    obj.Integracao.SubdominioParceiro, obj.Integracao.ApiKey);
            }

            // A blank coupon id in the response is treated as a failed creation and raises the
            // coupon-generation error.
            if (string.IsNullOrWhiteSpace(cupom.Data.Id) || Util.IsNull(cupom))
                throw new Exception(_localizers["lberrogerarcupom"]);

            // The partner's coupon id is copied into the log entry, and the whole
            // ResultadoCupomModels is returned as the pair's value.
            viewModelLog.PartnerCouponId = cupom.Data.Id;

            return new KeyValuePair<PremioCupomLogViewModel, object>(viewModelLog, cupom);
        }
    }
}
