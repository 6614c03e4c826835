/*
 * Creates a reward coupon in the store behind IVndaParceiroService for a points redemption.
 * Resgatar requires an active integration with an ApiKey. It fills and validates a
 * PremioCupomLogViewModel and then, based on the award category, calls the partner with the token,
 * Dominio, requested code and the log's Name. The Id of the coupon the partner returns becomes
 * PartnerCouponId, and the log and coupon are returned together as a pair.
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
    using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

    public class ResgatarVndaService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly IVndaParceiroService _vndaParceiroService;

        public ResgatarVndaService(IVndaParceiroService vndaParceiroService)
            => _vndaParceiroService = vndaParceiroService;

        #region IResgatarNoParceiroService

        /// <summary>
        /// Written onto each coupon log produced here as PartnerGroupId.
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroVndaId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Must come before the Ativo and ApiKey check, which dereferences Integracao.
            Util.IsNullWithException(obj.Integracao, _localizers, _localizers["nenhumaintegracaorealizada"]);

            if (!obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(_localizers["nenhumaintegracaorealizada"]);

            var premioCupomLog = new PremioCupomLogViewModel();
            premioCupomLog.PreencherCampos(obj, premioPostgreSql);
            premioCupomLog.PartnerGroupId = GrupoParceiroId;

            // Validation runs on the filled log before any coupon is requested, so an invalid
            // request never reaches the partner.
            PremioCupomLogViewModelValidation.Validar(premioCupomLog, obj.CodigoCupom);

            // This placeholder is replaced by the CupomModels returned from whichever branch
            // matches. If none matches, it stays as constructed here.
            var cupom = new CupomModels();
            if (Util.IsFixed(premioPostgreSql.PremioCategoriaId))
                cupom = _vndaParceiroService.AdicionarCupomFixo(obj.Integracao.ApiKey, obj.Integracao.Dominio, obj.CodigoCupom, premioPostgreSql.ValorCupom, premioCupomLog.Name);
            else if (Util.IsDiscount(premioPostgreSql.PremioCategoriaId))
                cupom = _vndaParceiroService.AdicionarCupomPorcentagem(obj.Integracao.ApiKey, obj.Integracao.Dominio, obj.CodigoCupom, premioPostgreSql.ValorCupom, premioCupomLog.Name);
            else if (Util.IsFreeShippingAward(premioPostgreSql.PremioCategoriaId))
                cupom = _vndaParceiroService.AdicionarCupomFrete(obj.Integracao.ApiKey, obj.Integracao.Dominio, obj.CodigoCupom, premioCupomLog.Name);
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
                cupom = _vndaParceiroService.AdicionarCupomProduto(obj.Integracao.ApiKey, obj.Integracao.Dominio, obj.CodigoCupom, premioCupomLog.Name, premioPostgreSql.CodigoProduto);
            else if(premioPostgreSql.PremioCategoriaId.Equals(Util.AwardCashbackId()))
                cupom = _vndaParceiroService.AdicionarCupomFixo(obj.Integracao.ApiKey, obj.Integracao.Dominio, obj.CodigoCupom, premioPostgreSql.ValorCupom, premioCupomLog.Name);


            // A coupon without an Id is treated as a failed creation and raises the localized
            // lberrogerarcupom error.
            if (string.IsNullOrWhiteSpace(cupom.Id) || Util.IsNull(cupom))
                throw new Exception(_localizers["lberrogerarcupom"]);

            // The partner's coupon Id, not the requested CodigoCupom, is what gets recorded.
            premioCupomLog.PartnerCouponId = cupom.Id;

            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLog, cupom);
        }
        #endregion
    }
}
