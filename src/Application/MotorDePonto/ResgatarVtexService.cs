/*
 * Redeems loyalty points as a coupon in a Vtex store for a partner integration. Resgatar checks
 * the integration credentials, fills and validates the log model, and then calls
 * AdicionarPromocao. That method returns the promotion already stored locally for the prize and
 * parent member, or registers a new one in Vtex and saves it locally. The coupon is then created
 * in Vtex, tagged with that promotion's campaign code. The same ConfiguracaoModel instance is used
 * for every Vtex call in one redemption, so a ProductId set while building a promotion is still
 * set on it when the coupon is created.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    /// <summary>
    /// Serviço de resgate de pontos na Loja Vtex.
    /// </summary>
    public class ResgatarVtexService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        #region Atributos e Construtores
        /// <summary>
        /// Gateway for the Vtex calls: product lookup, promotion registration and coupon
        /// registration.
        /// </summary>
        private readonly IVtexParceiroService _vtexParceiroService;
        /// <summary>
        /// Local store of promotions already created in Vtex, looked up by prize and parent member.
        /// </summary>
        private readonly IPromocaoVtexService _promocaoVtexService;

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="vtexParceiroService"></param>
        /// <param name="promocaoVtexService"></param>
        public ResgatarVtexService(IVtexParceiroService vtexParceiroService,
                                    IPromocaoVtexService promocaoVtexService)
        {
            _vtexParceiroService = vtexParceiroService;
            _promocaoVtexService = promocaoVtexService;
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Obtém o Id Grupo Parceiro Vtex
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroVtexId;
        #endregion


        /// <summary>
        /// Método que irá realizar os procedimentos de resgatar.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Fails before any Vtex call when the integration is missing or inactive, or when
            // either credential is blank. SubdominioParceiro is not checked here.
            if (obj.Integracao == null || obj.Integracao.Ativo == false
                                    || string.IsNullOrWhiteSpace(obj.Integracao.ChaveSeguranca)
                                    || string.IsNullOrWhiteSpace(obj.Integracao.ApiKey))
                throw new Exception(RManagerLang.IntegracaoNaoConfigParceiro(obj.Language));

            // Credentials for every Vtex call in this redemption; AdicionarPromocao may also set
            // ProductId on this same object.
            var configuracao = new ConfiguracaoModel
            {
                AccountName = obj.Integracao.SubdominioParceiro,
                AppKey = obj.Integracao.ApiKey,
                AppToken = obj.Integracao.ChaveSeguranca,
            };

            //Instanciando a model
            var premioCupomLogViewModel = new PremioCupomLogViewModel();

            //Preenchendo o Id do Parceiro
            premioCupomLogViewModel.PreencherCampos(obj, premioPostgreSql);
            // Set after PreencherCampos, so this group id wins over any value that call may have
            // filled in.
            premioCupomLogViewModel.PartnerGroupId = this.GrupoParceiroId;

            // Validation runs before the promotion lookup, so an invalid model never creates
            // anything in Vtex or in the local table.
            LordaVio.Shared.Domain.Validations.PremioCupomLogViewModelValidation.Validar(premioCupomLogViewModel,obj.CodigoCupom);
            //Antes de resgatar precisaremos adicionar sua promoção
            var promocaoVtexPostgreSql = AdicionarPromocao(obj, premioPostgreSql, premioCupomLogViewModel, configuracao);

            // Both UTM fields take the promotion's PromocaoId, which is the campaign code
            // AdicionarPromocao built. This is how the coupon is tied to its promotion, so the
            // promotion must exist before this step.
            var cupominho = new CupomAddModels
            {
                CouponCode = obj.CodigoCupom,
                UtmSource = promocaoVtexPostgreSql.PromocaoId,
                UtmCampaign = promocaoVtexPostgreSql.PromocaoId
            };

            //Dique aqui o response
            var cupomModels = _vtexParceiroService.CadastrarCupom(configuracao, cupominho);

            // An empty returned code is treated as failure, and so is any non-null Errors, even
            // one with no entries.
            if (string.IsNullOrWhiteSpace(cupomModels?.CouponCode) || cupomModels?.Errors != null)
                throw new Exception(RManagerLang.ErroCupom(obj.Language));

            // Stores the code Vtex returned, which may differ from the requested obj.CodigoCupom.
            // The raw Vtex response is returned alongside the log model.
            premioCupomLogViewModel.PartnerCouponId = cupomModels.CouponCode;

            //ADICIONADO OUTRO RETORNO PARA MOSTRAR O CUPONS E O SEU RETORNO BRUTO
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupomLogViewModel, cupomModels);
        }
        /// <summary>
        /// Método que irá adicionar uma promoção na loja Vtex.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="premioPostgreSql"></param>
        /// <param name="premioCupomLogViewModel"></param>
        /// <param name="configuracao"></param>

        private PromocaoVtexPostgreSql AdicionarPromocao(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql,
                                                         PremioCupomLogViewModel premioCupomLogViewModel, ConfiguracaoModel configuracao)
        {
            // Lookup key for the local promotion table. The same prize for the same parent member
            // reuses one Vtex promotion.
            var promoId = new PromocaoVtexPostgreSql
            {
                PremioId = premioPostgreSql.Id,
                MembroPaiId = premioPostgreSql.MembroPaiId
            };
            //Pesquisar por promoção na integração.
            var promocaoVtexPostgreSql = _promocaoVtexService.Obter(promoId);

            //Se retornar no milionário não precisa adicionar outra.
            if (promocaoVtexPostgreSql != null)
                return promocaoVtexPostgreSql;
                               
            //Dados básicos para adicionar um cupom na Vtex
            var promocaoAddModels = new PromocaoAddModels
            {
                UtmSource = obj.CodigoCupom,
                Name = premioCupomLogViewModel.Name,
                Description = premioCupomLogViewModel.Description,
                MaxUsagePerClient = 99999,
                MultipleUsePerClient = true
            };
            
            // Appends the first three hyphen-separated groups of the prize Guid. For example, Id
            // 1a2b3c4d-5e6f-7a8b-9c0d-0123456789ab adds "-1a2b3c4d-5e6f-7a8b". The result becomes
            // the campaign code that is stored as PromocaoId.
            promocaoAddModels.UtmCampaign += '-' + premioPostgreSql.Id.ToString().Split('-')[0] + '-' + premioPostgreSql.Id.ToString().Split('-')[1] + '-' + premioPostgreSql.Id.ToString().Split('-')[2];

            // Overwrites the coupon code set in the initializer, so source and campaign carry the
            // same tag.
            promocaoAddModels.UtmSource = promocaoAddModels.UtmCampaign;
            //Ajustando o tipo pelo valor do item.
            if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
                promocaoAddModels.NominalDiscountValue = premioPostgreSql.ValorCupom;
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
                promocaoAddModels.PercentualDiscountValue = premioPostgreSql.ValorCupom;
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
                promocaoAddModels.PercentualShippingDiscountValue = 100;
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId) && premioPostgreSql.Presente == false)
            {
                //Vendo se retorna o produto que deseja pelo Id.
                configuracao.ProductId = premioPostgreSql.CodigoProduto.Split('-')[0];
                var produtoResponse = _vtexParceiroService.ObterProdutoPor(configuracao);

                if (produtoResponse == null)
                    throw new Exception(RManagerLang.NenhumProduto(obj.Language));

                // Restricts the promotion to this one product at a 100% discount, which makes the
                // product itself the reward.
                promocaoAddModels.Products = new List<object>
                {
                    new
                    {
                        ProductId = produtoResponse.ProductId,
                        ProductName = produtoResponse.ProductName
                    }
                };
                promocaoAddModels.ProductsAreInclusive = true;
                promocaoAddModels.SkusAreInclusive = true;
                promocaoAddModels.PercentualDiscountValue = 100;
                promocaoAddModels.TotalValueMode = "IncludeMatchedItems";
            }
            else if (premioPostgreSql.Presente) {
                //Vendo se retorna o produto que deseja pelo Id.
                configuracao.ProductId = premioPostgreSql.CodigoProduto.Split('-')[0];
                var produtoResponse = _vtexParceiroService.ObterProdutoPor(configuracao);

                if (produtoResponse == null)
                    throw new Exception(RManagerLang.NenhumProduto(obj.Language));

                // One SKU entry; the string "1" is passed as Data.
                var SkuId = new
                {
                    SkuId = premioPostgreSql.Sku,
                    Data = "1"
                };
                
                var productsGift = new
                {
                    ProductId = produtoResponse.ProductId,
                    ProductName = produtoResponse.ProductName,
                    SkuQuantity = 1,
                    SkuIds =  new List<object>
                    {
                        SkuId
                    }
                };
                // Gift definition: one unit of the prize SKU for this product.
                var skusGift = new
                {
                    Quantity = 1,
                    Products =  new List<object>
                    {
                        productsGift
                    }
                };

                promocaoAddModels.SkusGift = skusGift;
                promocaoAddModels.ProductsAreInclusive = true;
                promocaoAddModels.SkusAreInclusive = true;
                promocaoAddModels.MaxNumberOfAffectedItemsGroupKey = "perCart";
                promocaoAddModels.TotalValueMode = "AllItems";
                // Unlike the other branches, the gift promotion turns off multiple use per client,
                // with no product filter and no nominal discount.
                promocaoAddModels.MultipleUsePerClient = false;
                promocaoAddModels.IdSellerIsInclusive = true;
                promocaoAddModels.Products = new List<object>();
                promocaoAddModels.TotalValueFloor = 0.0m;
                promocaoAddModels.NominalDiscountValue = 0m;
                promocaoAddModels.Offset = -3;
                promocaoAddModels.NewOffset = -3;
            }

            //Dique aqui retorna a promoção
            var promocaoModels = _vtexParceiroService.CadastrarPromocao(configuracao, promocaoAddModels);

            //Exibir msgm de validação stand bi.
            if (promocaoModels == null || string.IsNullOrWhiteSpace(promocaoModels.IdCalculatorConfiguration) || promocaoModels.Errors != null)
                throw new Exception(RManagerLang.ErroCupom(obj.Language));

            //Adicionando a promoção na nossa tabela
            promocaoVtexPostgreSql = new PromocaoVtexPostgreSql
            {
                MembroPaiId = premioPostgreSql.MembroPaiId,
                PremioId = premioPostgreSql.Id,
                PromocaoId = promocaoAddModels.UtmCampaign,
                Valor = premioPostgreSql.ValorCupom,
                ResponsavelCadastro = obj.ResponsavelCadastro,
                Ativo = true,
                Id = Guid.NewGuid(),
                ResponsavelAlteracao = obj.ResponsavelCadastro,
            };

            // Saved so that later redemptions of the same prize and parent member find it through
            // Obter and skip creating it again in Vtex.
            _promocaoVtexService.Adicionar(promocaoVtexPostgreSql);
            
            return promocaoVtexPostgreSql;
        }
    }
}
