/*
 * Creates one coupon on the Kruzer partner for a prize redemption and returns the redemption log
 * paired with the partner's raw response. Resgatar checks the stored integration, then fills and
 * validates the log view model. It then builds a CupomModels request and sends it through
 * CupomService.Adicionar. ResgatarService picks this implementation by matching GrupoParceiroId.
 */
namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    using System;
    using System.Collections.Generic;
    using Entities.PostgreSql;
    using LordaVio.Shared.Packages.Common.Configurations;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Packages.ResourceManager;
    using Interfaces.Application;
    using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Models;
    using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Services;
    using ViewModels;
    using Validations;

    public class ResgatarKruzerService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly Data.Partners.Ecommerce.Kruzer.Services.CupomService _cupomService;

        public ResgatarKruzerService(Data.Partners.Ecommerce.Kruzer.Services.CupomService cupomService)
        {
            _cupomService = cupomService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroKruzerId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Both checks must pass: ChaveSeguranca and ApiKey become the request's Tenant and
            // Organization.
            if (obj.Integracao is null || !obj.Integracao.Ativo)
                throw new Exception("Nenhuma integração realizada, verifique");

            if (string.IsNullOrWhiteSpace(obj.Integracao.ChaveSeguranca) || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception("Nenhuma integração realizada, verifique");

            var premioCupomLogViewModel = new PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;
            // Validation runs before the partner call, so an invalid log or coupon code throws
            // before anything is created remotely.
            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            // The coupon starts now in Brasília time and ends ten years later. Key reuses the
            // coupon code already on obj, and a null prize name is sent as an empty description.
            var model = new CupomModels
            {
                Organization = obj.Integracao.ApiKey,
                CreatedAt = Util.DataHoraBrasilia,
                IsPercent = premioPostgreSql.Percentual,
                StartDate = Util.DataHoraBrasilia,
                EndDate = Util.DataHoraBrasilia.AddYears(10),
                Key = obj.CodigoCupom,
                Description = premioPostgreSql.Nome ?? "",
                Tenant = obj.Integracao.ChaveSeguranca,
                ApplicableCases = 1,
                DiscountValue = premioPostgreSql.ValorCupom,
            };

            var retorno = _cupomService.Adicionar(model);
            // Any of these means failure: a missing response, a blank Id, or any non-blank
            // Message. When the partner sent a message, it is appended to the thrown text after a
            // line break.
            if (retorno is null || string.IsNullOrWhiteSpace(retorno.Id) || !string.IsNullOrWhiteSpace(retorno.Message))
                throw new Exception("Erro ao gerar o cupom, tente novamente." + Environment.NewLine + retorno?.Message);

            // The partner's Id is copied onto the log only after success, linking the log to the
            // remote coupon.
            premioCupomLogViewModel.PartnerCouponId = retorno.Id;
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, retorno);
        }
    }
}
