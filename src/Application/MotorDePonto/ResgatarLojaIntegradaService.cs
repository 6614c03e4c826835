/*
 * Redeems a prize on the Loja Integrada partner by creating a coupon whose tipo and valor depend
 * on the prize category. Resgatar fills and validates the log view model, then sets tipo and valor
 * for one of these cases: fixed value, percentage, free shipping, or a product priced through two
 * partner lookups. Other prizes go to manual approval when the integration allows it, and then no
 * coupon is created. Otherwise the coupon is posted with CupomAdicionar and the partner's coupon
 * Id is stored on the returned log.
 */
namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entities.PostgreSql;
    using LordaVio.Shared.Packages.Common.Configurations;
    using LordaVio.Shared.Packages.Common.Enums;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Packages.ResourceManager;
    using Interfaces.Application;
    using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
    using Interfaces.Services;
    using Validations;
    using ViewModels;

    public class ResgatarLojaIntegradaService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        private readonly ILojaIntegradaService _resgatarService;
        private readonly IPremioAprovarService _premioAprovarService;

        public ResgatarLojaIntegradaService(ILojaIntegradaService resgatarService, IPremioAprovarService premioAprovarService)
        {
            _resgatarService = resgatarService;
            _premioAprovarService = premioAprovarService;
        }

        public Guid GrupoParceiroId => Settings.GrupoParceiroLojaIntegradaId;

        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            if (obj.Integracao is null || !obj.Integracao.Ativo)
                throw new Exception("Nenhuma integração realizada, verifique");

            // Only ApiKey is required here, and each partner call below receives it.
            if (string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception("Nenhuma integração realizada, verifique");

            var premioCupomLogViewModel = new PremioCupomLogViewModel();
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            premioCupomLogViewModel.PartnerGroupId = GrupoParceiroId;
            // The log is filled first because its Description becomes the coupon's descricao.
            var cupomAdicionarModel = new CupomAddModels { 
                codigo = obj.CodigoCupom,                
                aplicar_no_total = false, //Aplica no valor total (essa informação está mais para informar que abrangência do cupom está aplicada, se vai para a soma ou cada item do pedido).
                descricao = premioCupomLogViewModel.Description
            };

            // Validation happens before any partner call, so a bad code throws with nothing
            // created.
            PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel, obj.CodigoCupom);

            //Tipo:: Valor Cheio:: Valor Promocional."fixo"
            if (IsFixed(premioPostgreSql.PremioCategoriaId))
            {
                // Fixed-value and percentage prizes both send the inherited RemoveDecimal of
                // ValorCupom as text; only tipo tells the partner how to read it.
                cupomAdicionarModel.valor = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
                cupomAdicionarModel.tipo = "fixo";
            }
            //Tipo:: Porcentagem."porcentagem"
            else if (IsDiscount(premioPostgreSql.PremioCategoriaId))
            {
                cupomAdicionarModel.valor = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
                cupomAdicionarModel.tipo = "porcentagem";
            }
            //Tipo:: Frete Grátis."frete_gratis"
            else if (IsShipping(premioPostgreSql.PremioCategoriaId))
            {
                // Free shipping carries no amount, so valor is "0".
                cupomAdicionarModel.valor = "0";
                cupomAdicionarModel.tipo = "frete_gratis";
            }
            //Produto::Fixo:tipo
            else if (IsAutomaticProduct(premioPostgreSql.PremioCategoriaId, premioPostgreSql.Sku))
            {
                // A product prize becomes a fixed coupon worth the product's current price on the
                // partner.
                cupomAdicionarModel.tipo = "fixo";
                ProdutoDetalheModels obterProdutoSku = null;

                // Each non-blank hyphen-separated part of CodigoProduto is tried as a SKU in
                // order, and the first one the partner resolves wins. For example, with "ABC-123",
                // "123" is looked up only if "ABC" returns null.
                foreach (var item in premioPostgreSql.CodigoProduto.Split(new[] { '-' }))
                {
                    if (string.IsNullOrWhiteSpace(item))
                        continue;

                    obterProdutoSku = _resgatarService.ProdutoPorSku(obj.Integracao.ApiKey, item);

                    if (obterProdutoSku is not null)
                        break;
                }

                if(obterProdutoSku is null)
                    throw new Exception("Nenhum produto encontrado.");
                
                // The price lookup uses the Id of the first object in the SKU result.
                var produtoListarPrecoProdutoTask = _resgatarService.ProdutoListarPrecoProduto(obj.Integracao.ApiKey, obterProdutoSku.Objects?.FirstOrDefault()?.Id);
                
                if (produtoListarPrecoProdutoTask is null)
                    throw new Exception("Nenhum produto encontrado.");

                // TryParse leaves 0 when Promocional is blank or unparseable, so the full price
                // Cheio is used unless a positive promotional price exists.
                decimal.TryParse(produtoListarPrecoProdutoTask.Promocional, out var convertToDecimal);
                if (convertToDecimal > 0)
                    cupomAdicionarModel.valor = produtoListarPrecoProdutoTask.Promocional;
                else
                    cupomAdicionarModel.valor = produtoListarPrecoProdutoTask.Cheio;
            }
            else if (obj.Integracao.ResgateManual)
            {
                ValidarSaldo(obj, premioPostgreSql);
                // If no coupon type matched and the integration allows manual redemption, a
                // pending, unapproved approval request is built for this store, member and prize.
                // It is returned in place of a partner response.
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

                // The request is stored only when obj carries no PremioAprovarId, so a redemption
                // already tied to a request does not add a second one.
                if (!obj.PremioAprovarId.HasValue)
                    _premioAprovarService.Adicionar(insercaoPremio);
                    
                // Code is cleared because no coupon was issued.
                premioCupomLogViewModel.Code = null;
                
                return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, insercaoPremio);
            }

            // ToString follows the current culture, so under a comma-decimal culture a value such
            // as 12,5 is rewritten to 12.5 before sending.
            if (!string.IsNullOrWhiteSpace(cupomAdicionarModel.valor) && cupomAdicionarModel.valor.Contains(","))
                cupomAdicionarModel.valor = cupomAdicionarModel.valor.Replace(",", ".");

            var cupomViewModel = _resgatarService.CupomAdicionar(obj.Integracao.ApiKey, cupomAdicionarModel);
            // Success is judged by Codigo, but the value stored as PartnerCouponId is the numeric
            // Id converted to text.
            if (cupomViewModel is null || string.IsNullOrWhiteSpace(cupomViewModel.Codigo))
                throw new Exception("Erro ao gerar o cupom, tente novamente.");

            premioCupomLogViewModel.PartnerCouponId = cupomViewModel.Id.ToString();
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, cupomViewModel);
        }

        private void ValidarSaldo(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
        }
    }
}
