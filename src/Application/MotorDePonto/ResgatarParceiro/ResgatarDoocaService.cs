/*
 * Redeems an award as a Dooca coupon. Resgatar requires an active integration, builds the coupon
 * log and a request model, validates the log, then calls the Dooca endpoint that matches the award
 * category. When no category applies and the integration allows manual redemption, it records a
 * pending approval instead and returns without a code. On success the first returned code is
 * written to both the points entity and the log.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePonto.ResgatarParceiro
{
	public class ResgatarDoocaService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        readonly IDoocaService _resgatarService;
        readonly IPremioAprovarService _premioAprovarService;

        public ResgatarDoocaService(IDoocaService resgatarService, IPremioAprovarService premioAprovarService)
        {
            _resgatarService = resgatarService;
            _premioAprovarService = premioAprovarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroDoocaId;

        public KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            if (obj.Integracao == null || !obj.Integracao.Ativo) throw new Exception(RManagerLang.IntegracaoNaoConfigParceiro(obj.Language));

            Domain.ViewModels.PremioCupomLogViewModel premioCupomLogViewModel = new Domain.ViewModels.PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;

            // The request carries the coupon value after RemoveDecimal, the member's document and
            // the log's description. Product awards add ProductId below.
            AddCouponDoocaModels model = new AddCouponDoocaModels
            {
                Value = RemoveDecimal(premioPostgreSql.ValorCupom),
                Document = obj.Documento,
                Description = premioCupomLogViewModel.Description
            };

            DatumCouponModels value = null;

            // Validation runs ahead of every partner call below.
            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
                value = _resgatarService.AdicionarCupomValorFixo(obj.Integracao.ApiKey, model, null);
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
                value = _resgatarService.AdicionarCupomPorcentagem(obj.Integracao.ApiKey, model, null);
            else if (Packages.Common.Helpers.Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
                value = _resgatarService.AdicionarCupomFreteGratis(obj.Integracao.ApiKey, model);
            else if (Packages.Common.Helpers.Util.IsProductAward(premioPostgreSql.PremioCategoriaId) && !string.IsNullOrWhiteSpace(premioPostgreSql.CodigoProduto))
            {
                model.ProductId = premioPostgreSql.CodigoProduto;
                value = _resgatarService.AdicionarCupomProduto(obj.Integracao.ApiKey, model);
            }
            else if (obj.Integracao.ResgateManual)
            {
                ValidarSaldo(obj, premioPostgreSql);
                PremioAprovarViewModel premioAprovarViewModel = new PremioAprovarViewModel
                {
                    AccountManager = obj.ResponsavelCadastro,
                    StoreId = obj.MembroPaiId,
                    Active = true,
                    Approved = false,
                    AwardId = premioPostgreSql.Id,
                    PartnerId = GrupoParceiroId,
                    Document = obj.Documento
                };

                if (!obj.PremioAprovarId.HasValue)
                    _premioAprovarService.Adicionar(premioAprovarViewModel);

                premioCupomLogViewModel.Code = null;
                return new KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object>(premioCupomLogViewModel, premioAprovarViewModel);
            }

            // Reached after any automatic call. A null response, an empty Codes list or a blank
            // first code raises the failure, and so does the case where no branch ran and value
            // stayed null.
            if (value == null || string.IsNullOrWhiteSpace(value?.Codes?.FirstOrDefault()?.Code)) throw new Exception("Erro ao gerar o cupom, tente novamente.");

            // The first code is written to obj.CodigoCupom as well as to the log. PartnerCouponId
            // takes Dooca's coupon Id instead.
            obj.CodigoCupom = value?.Codes?.FirstOrDefault()?.Code;

            premioCupomLogViewModel.Code = value?.Codes?.FirstOrDefault()?.Code;
            premioCupomLogViewModel.PartnerCouponId = value.Id.ToString();
            return new KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object>(premioCupomLogViewModel, value);
        }


        private void ValidarSaldo(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
        }
    }
}
