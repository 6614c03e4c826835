/*
 * Redeems an award as a BWCenter coupon. Resgatar checks the integration, builds the coupon log
 * from the points entity and the award, and translates the award category into a coupon type and
 * value. It then validates the log and asks the BWCenter service to create the coupon. It returns
 * the log, carrying the new code, paired with the raw partner response.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto.ResgatarParceiro
{
	public class ResgatarBWCenterService : BaseMotorDePontoService, IResgatarNoParceiroService
    {

        readonly IBWCenterService _resgatarService;

        public ResgatarBWCenterService(IBWCenterService resgatarService)
        {
            _resgatarService = resgatarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroBwCenterId;

        public KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // An absent or inactive integration stops the redemption before anything is built.
            if (obj.Integracao == null || !obj.Integracao.Ativo) throw new Exception("Nenhuma integração realizada, verifique");

            Domain.ViewModels.PremioCupomLogViewModel premioCupomLogViewModel = new Domain.ViewModels.PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;

            FiltroModels filtro = new FiltroModels();
            filtro.Token = obj.Integracao.ChaveSeguranca;
            filtro.Dominio = obj.Integracao.SubdominioParceiro;
            filtro.Documento = obj.Documento;
            // ValorCupom passes through RemoveDecimal from the base class before it is sent.
            filtro.Valor = RemoveDecimal(premioPostgreSql.ValorCupom);

            string skuProduto = null;
            // Category names map to partner types: fixed to fixo, discount to porcentagem and
            // free-shipping to frete. A category that is none of these and not a product leaves
            // Tipo unset.
            if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
                filtro.Tipo = "fixo";
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
                filtro.Tipo = "porcentagem";
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
                filtro.Tipo = "frete";
            else if (Packages.Common.Helpers.Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                // A product award is sent as a 100 percent discount together with the product
                // code. This overrides the converted coupon value set above.
                filtro.Tipo = "porcentagem";
                filtro.Valor = 100;
                skuProduto = premioPostgreSql.CodigoProduto;
            }


            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            CupomAddBWCenterModels value = _resgatarService.AdicionarCupom(filtro, skuProduto);

            // A null response or a blank code counts as failure. The same code fills both Code and
            // PartnerCouponId.
            if ((value == null || string.IsNullOrWhiteSpace(value.Codigo))) throw new Exception("Erro ao gerar o cupom, tente novamente.");
            premioCupomLogViewModel.Code = value.Codigo;
            premioCupomLogViewModel.PartnerCouponId = value.Codigo;
            return new KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object>(premioCupomLogViewModel, value);
        }
    }
}
