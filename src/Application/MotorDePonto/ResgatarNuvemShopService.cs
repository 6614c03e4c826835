/*
 * Redeems a prize on the NuvemShop partner by creating a single-use coupon whose type and value
 * follow the prize category. Resgatar checks that the integration has both keys, then fills and
 * validates the log view model. It then maps the category to absolute, percentage or shipping; a
 * product prize is priced from a looked-up product variant. Prizes outside those categories become
 * manual approval requests when the integration allows it. Everything else is sent through
 * CouponCreate, and the partner's coupon Id is stored on the returned log.
 */
namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entities.PostgreSql;
    using LordaVio.Shared.Packages.Common.Configurations;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Packages.ResourceManager;
    using Interfaces.Application;
    using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
    using Interfaces.Services;
    using ViewModels;
    using Validations;

    public class ResgatarNuvemShopService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly INuvemShopService _resgatarService;
        private readonly IPremioAprovarService _premioAprovarService;

        public ResgatarNuvemShopService(
            INuvemShopService resgatarService,
            IPremioAprovarService premioAprovarService
            )
        {
            _resgatarService = resgatarService;
            _premioAprovarService = premioAprovarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroNuvemId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            if (obj.Integracao is null || !obj.Integracao.Ativo)
                throw new Exception("Nenhuma integração realizada, verifique");

            // ApiKey and ChaveSeguranca are both required because every NuvemShop call below
            // receives the pair.
            if (string.IsNullOrWhiteSpace(obj.Integracao.ChaveSeguranca) || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception("Nenhuma integração realizada, verifique");

            var premioCupomLogViewModel = new PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;

            // The coupon starts today and ends fifteen years later, with both dates taken from
            // Brasília time.
            var cupomAdicionarModel = new CouponSendModels { 
                code = obj.CodigoCupom,
                min_price = 0, //Valor mínimo do pedido para poder aplicar o cupom.
                start_date = Util.DataHoraBrasilia.ToString("yyyy-MM-dd"),
                end_date = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd"), //Data de término da validade do cupom. O formato aceito é YYYY-MM-DD.
                max_uses = 1 //Número máximo de utilizações
            };

            // Validation runs before any partner call, so an invalid code throws with nothing
            // created.
            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            //Tipo:: Valor Cheio:: Valor Promocional.
            if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
            {
                cupomAdicionarModel.value = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
                cupomAdicionarModel.type = "absolute";
            }
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
            {
                cupomAdicionarModel.value = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
                cupomAdicionarModel.type = "percentage";
            }
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
            {
                cupomAdicionarModel.value = "0";
                cupomAdicionarModel.type = "shipping";
            }
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId) && !string.IsNullOrWhiteSpace(premioPostgreSql.CodigoProduto))
            {
                // Product prizes need a non-blank CodigoProduto. The type stays absolute, but this
                // value is always replaced below by the variant's price.
                cupomAdicionarModel.value = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
                cupomAdicionarModel.type = "absolute";

                // CodigoProduto holds a product id and an optional variant id joined by a hyphen.
                // For example, "123-456" looks up product 123 and then variant 456, while "123"
                // yields an empty variant id.
                var idProduto = premioPostgreSql.CodigoProduto.Split(new[] { '-' })[0];
                var produto = _resgatarService.ProductFind(obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, idProduto);

                if (produto is null)
                    throw new Exception("Nenhum produto encontrado, tente novamente.");

                // The coupon is limited to the found product's categories, each given by its Id as
                // a string.
                cupomAdicionarModel.categories = new List<string>(0);

                foreach (var item in produto.Categories)
                    cupomAdicionarModel.categories.Add(item.Id.ToString()); 

                var variavel = premioPostgreSql.CodigoProduto.Contains("-") ? premioPostgreSql?.CodigoProduto?.Split(new[] { '-' })[1] : "";
                var produtoVariavel = produto.Variants.FirstOrDefault(x => x.Id == variavel?.ToLong());
                // When no variant matches the requested id, the product's first variant is used.
                produtoVariavel ??= produto.Variants.FirstOrDefault();
                
                // TryParse leaves 0 for a blank or unparseable PromotionalPrice, so Price is sent
                // unless a positive promotional price exists.
                decimal.TryParse(produtoVariavel.PromotionalPrice, out var convertToDecimal);
                if (convertToDecimal > 0)
                    cupomAdicionarModel.value = produtoVariavel.PromotionalPrice;
                else
                    cupomAdicionarModel.value = produtoVariavel.Price;
            }
            else if (obj.Integracao.ResgateManual)
            {
                ValidarSaldo(obj, premioPostgreSql);
                // In the manual path, a pending, unapproved approval request replaces the coupon
                // and is returned as the partner result. It is stored only when obj carries no
                // PremioAprovarId, and Code is cleared because nothing was issued.
                var insercaoPremio = new PremioAprovarViewModel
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
                    _premioAprovarService.Adicionar(insercaoPremio);
                    
                premioCupomLogViewModel.Code = null;
                
                return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, insercaoPremio);
            }

            // ToString follows the current culture, so a comma decimal such as 12,5 is rewritten
            // to 12.5 before sending.
            if (!string.IsNullOrWhiteSpace(cupomAdicionarModel.value) && cupomAdicionarModel.value.Contains(","))
                cupomAdicionarModel.value = cupomAdicionarModel.value.Replace(",", ".");

            var prizeViewModel = _resgatarService.CouponCreate(obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, cupomAdicionarModel);
            // Failure covers three cases: no response, a blank Code, or Success set to false.
            if (prizeViewModel is null || string.IsNullOrWhiteSpace(prizeViewModel.Code) || !prizeViewModel.Success)
                throw new Exception("Erro ao gerar o cupom, tente novamente.");

            premioCupomLogViewModel.PartnerCouponId = prizeViewModel.Id.ToString();
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, prizeViewModel);
        }

        private void ValidarSaldo(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
        }
    }
}
