/*
 * Redeems an award as an Irroba coupon. Resgatar requires an active integration with an ApiKey and
 * builds the coupon log and a single-use coupon model. It authenticates with ApiKey and
 * ChaveSeguranca, validates the log, sets discount and type from the award category, and creates
 * the coupon using the returned authorization. The coupon code sent is the log's own Code, and
 * Irroba's coupon id becomes PartnerCouponId.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePonto.ResgatarParceiro
{
	public class ResgatarIrrobaService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        readonly IIrrobaService _resgatarService;

        public ResgatarIrrobaService(IIrrobaService resgatarService)
        {
            _resgatarService = resgatarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroIrrobaId;

        public KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            if (obj.Integracao == null || !obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey)) throw new Exception("Nenhuma integração realizada, verifique");

            Domain.ViewModels.PremioCupomLogViewModel premioCupomLogViewModel = new Domain.ViewModels.PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;

            // The coupon is valid from the current Brasília date to five years later, both
            // formatted yyyy-MM-dd. It is limited to one use per customer and one in total. Name
            // and Code come from the log filled just above.
            CouponModels model = new CouponModels
            {
                Name = premioCupomLogViewModel.Description,
                Code = premioCupomLogViewModel.Code,
                DateStart = Util.DataHoraBrasilia.ToString("yyyy-MM-dd"),
                DateEnd = Util.DataHoraBrasilia.AddYears(5).ToString("yyyy-MM-dd"),
                Status = 1,
                UsesCustomer = 1,
                UsesTotal = 1
            };

            // The returned authorization is used for both the product lookup and the coupon
            // creation below.
            DataAuthModels dataAuthModels = _resgatarService.Auth(obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca);

            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            // fixed sends ValorCupom with type F and discount sends it with type P. free-shipping
            // sets FreeShipping to 1 with type F and no Discount.
            if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
            {
                model.Discount = premioPostgreSql.ValorCupom;
                model.FreeShipping = 0;
                model.Type = "F";
            }
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
            {
                model.Discount = premioPostgreSql.ValorCupom;
                model.FreeShipping = 0;
                model.Type = "P";
            }
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
            {
                model.FreeShipping = 1;
                model.Type = "F";
            }
            else if (Packages.Common.Helpers.Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                model.FreeShipping = 0;
                model.Type = "F";
                // For product awards the coupon becomes a fixed discount equal to the price of the
                // first product returned for CodigoProduto, so a product priced 59.90 yields a
                // 59.90 coupon of type F. A null lookup throws.
                ProductObjModels productObjModels = _resgatarService.ObterProdutoPorId(premioPostgreSql.CodigoProduto, dataAuthModels.Authorization);
                if (productObjModels == null) throw new NotImplementedException("Nenhum produto encontrado.");
                model.Discount = productObjModels.Data.FirstOrDefault().Price.ToDecimal();
                model.FreeShipping = 0;
                model.Type = "F";
            }

            CouponResponseModels couponResponseModels = _resgatarService.AdicionarCupom(model, dataAuthModels.Authorization);
            // A null response or a blank CouponId raises the generic coupon error.
            if ((couponResponseModels == null || string.IsNullOrWhiteSpace(couponResponseModels.Data?.CouponId))) throw new Exception("Erro ao gerar o cupom, tente novamente.");
            premioCupomLogViewModel.PartnerCouponId = couponResponseModels.Data.CouponId;
            return new KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object>(premioCupomLogViewModel, couponResponseModels);
        }
    }
}
