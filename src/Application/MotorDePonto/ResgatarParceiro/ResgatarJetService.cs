/*
 * Redeems an award for a JetNeo store by taking a coupon from a stock of external coupons rather
 * than calling a partner API. Resgatar requires a fully configured integration and looks for an
 * available coupon matching the store, value and award type. It then marks that coupon redeemed
 * for this member. With no coupon in stock, it files a pending approval when manual redemption is
 * on, and throws otherwise.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Jetecommerce.Models;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities;

namespace LordaVio.Shared.Domain.Application.MotorDePonto.ResgatarParceiro
{
	public class ResgatarJetService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        readonly ICupomExternoService _cupomExternoService;
        readonly IPremioAprovarService _premioAprovarService;

        public ResgatarJetService(ICupomExternoService cupomExternoService, IPremioAprovarService premioAprovarService)
        {
            _cupomExternoService = cupomExternoService;
            _premioAprovarService = premioAprovarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroJetNeoId;

        public KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // The integration must be active with Usuario, Senha, ChaveSeguranca and ApiKey all
            // filled, or a localized error is thrown.
            if (obj.Integracao == null || !obj.Integracao.Ativo || string.IsNullOrWhiteSpace(obj.Integracao.Usuario) || string.IsNullOrWhiteSpace(obj.Integracao.Senha) || string.IsNullOrWhiteSpace(obj.Integracao.ChaveSeguranca) || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(RManagerLang.IntegracaoNaoConfigParceiro(obj.Language));

            // Search filter for the external-coupon stock: an active, unreserved, unredeemed
            // coupon of this store, with the award's coupon value and the type derived from the
            // award category.
            CupomExternoViewModel viewModel = new CupomExternoViewModel
            {
                Active = true,
                Reserved = false,
                Redeemed = false,
                StoreId = obj.MembroPaiId,
                Value = premioPostgreSql.ValorCupom,
                Type = _cupomExternoService.Tipo(premioPostgreSql.PremioCategoriaId)
            };
            CupomExternoPostgreSql cupomExternoPostgreSql = _cupomExternoService.Obter(viewModel);


            Domain.ViewModels.PremioCupomLogViewModel premioCupomLogViewModel = new Domain.ViewModels.PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;

            if (cupomExternoPostgreSql != null)
            {
                // A found coupon's code goes to both the points entity and the log before
                // validation, so Validar checks the actual stock code.
                obj.CodigoCupom = cupomExternoPostgreSql.Codigo;
                premioCupomLogViewModel.Code = cupomExternoPostgreSql.Codigo;
                PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);


                cupomExternoPostgreSql.PremioId = premioPostgreSql.Id;
                // The coupon is tied to this award and to the member's document, normalized
                // through ToReplaceCpfCnpj. It is then flagged Resgatado and saved with the
                // member's account manager as the one who changed it.
                cupomExternoPostgreSql.Documento = obj.Documento.ToReplaceCpfCnpj();
                cupomExternoPostgreSql.Resgatado = true;
                cupomExternoPostgreSql.ResponsavelAlteracao = obj.ResponsavelCadastro;
                _cupomExternoService.Atualizar(cupomExternoPostgreSql);
            }
            else if (obj.Integracao.ResgateManual)
            {
                ValidarSaldo(obj, premioPostgreSql);
                // In the manual path, the award's Sku is cleared. An unapproved PremioAprovar
                // request is then added only if the entity has no PremioAprovarId yet. The log is
                // returned without a Code, paired with that request.
                premioPostgreSql.Sku = null;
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
            else
                throw new Exception("Nenhum cupom disponível para resgate neste parceiro.");


            // PartnerCouponId is the stock coupon's own Id, and the updated coupon entity is
            // returned as the paired object.
            premioCupomLogViewModel.PartnerCouponId = cupomExternoPostgreSql.Id.ToString();
            return new KeyValuePair<Domain.ViewModels.PremioCupomLogViewModel, object>(premioCupomLogViewModel, cupomExternoPostgreSql);
        }

        private void ValidarSaldo(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
        }

    }
}
