/*
 * Redeems points in the Tray store by creating a discount coupon through ITrayService, with the
 * coupon's shape chosen by the prize category. For integrations flagged for manual redemption it
 * queues an approval request instead. Resgatar first rejects a missing or inactive integration,
 * then fills and validates the log model and builds Tray connection parameters from the partner
 * subdomain and API key. Fixed and percentage prizes post a single coupon. Free-shipping and
 * product prizes post a coupon and then link it to shipping or to a looked-up product, using the
 * Id that Tray returned. The result pairs the log model with the coupon request, or with the
 * approval view model in the manual path.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    /// <summary>
    /// Serviço de resgate de pontos na Loja Tray.
    /// </summary>
    public class ResgatarTrayService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        #region Atributos e Construtores

        /// <summary>
        /// Tray API client used to create coupons, look up products and link coupons to shipping or
        /// products.
        /// </summary>
        private readonly ITrayService _resgatarService;
        /// <summary>
        /// Stores approval requests for the manual redemption path.
        /// </summary>
        private readonly IPremioAprovarService _premioAprovarService;
        public ResgatarTrayService(ITrayService resgatarService,
                                   IPremioAprovarService premioAprovarService)
        {
            _resgatarService = resgatarService;
            _premioAprovarService = premioAprovarService;
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Obtém o Id Grupo Parceiro Tray
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroTrayId;
        #endregion
        /// <summary>
        /// Método que irá realizar os procedimentos de resgatar.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // Every branch depends on this guard: a null integration and one with Ativo == false
            // both stop the redemption before any partner call.
            if (obj.Integracao == null || obj.Integracao.Ativo == false)
                throw new Exception("Nenhuma integração realizada, verifique");

            //Instanciando a model
            var premioCupom = new PremioCupomLogViewModel();

            //Preenchendo o Id do Parceiro
            premioCupom.PreencherCampos(obj, premioPostgreSql);
            premioCupom.PartnerGroupId = this.GrupoParceiroId;

            //Declarando o ResultMessageModels.
            AddCouponModels addCouponModels = null;
            // Assigned from CouponAdd in the coupon branches; the free-shipping and product
            // branches read its Id right away to create their relations.
            ResultMessageModels resultMessageModels = null;

            // The subdomain serves both as the API address and as part of the authentication
            // parameters.
            var parameter = new ParameterModels()
            {
                ApiAddress = obj.Integracao.SubdominioParceiro,
                ParameterAuth = new ParameterAuthModels(obj.Integracao.ApiKey, obj.Integracao.SubdominioParceiro)
            };

            //Definindo as propriedades Name e Description.
            LordaVio.Shared.Domain.Validations.PremioCupomLogViewModelValidation.Validar(premioCupom, obj.CodigoCupom);

            // The category is recomputed for each else-if and checked in the order fixed,
            // discount, free-shipping, product, manual. A product prize without CodigoProduto
            // therefore falls through to the manual path when ResgateManual is set, and otherwise
            // to the final exception.
            if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
            {
                // Type "$" sends a nominal amount. The RemoveDecimal result is rendered with
                // ToString and commas become dots, so a value rendered as "25,5" in a
                // comma-decimal culture is sent as "25.5".
                addCouponModels = new AddCouponModels()
                {
                    DiscountCoupon = new AddDataCouponModels
                    {
                        code = obj.CodigoCupom,
                        type = "$",
                        description = premioCupom.Description,
                        value = BaseMotorDePontoService.RemoveDecimal(premioPostgreSql.ValorCupom).ToString().Replace(",", ".")
                    }
                };
                if (!string.IsNullOrWhiteSpace(addCouponModels.DiscountCoupon.value) && addCouponModels.DiscountCoupon.value.Contains(","))
                    addCouponModels.DiscountCoupon.value = addCouponModels.DiscountCoupon.value.Replace(",", ".");
                //Cadastrar o Cupom.
                resultMessageModels = _resgatarService.CouponAdd(parameter, addCouponModels);
            }
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
            {
                // Same as the fixed case, except that type "%" sends the value as a percentage.
                addCouponModels = new AddCouponModels()
                {
                    DiscountCoupon = new AddDataCouponModels
                    {
                        code = obj.CodigoCupom,
                        type = "%",
                        description = premioCupom.Description,
                        value = BaseMotorDePontoService.RemoveDecimal(premioPostgreSql.ValorCupom).ToString().Replace(",", ".")
                    }
                };
                if (!string.IsNullOrWhiteSpace(addCouponModels.DiscountCoupon.value) && addCouponModels.DiscountCoupon.value.Contains(","))
                    addCouponModels.DiscountCoupon.value = addCouponModels.DiscountCoupon.value.Replace(",", ".");
                //Cadastrar o Cupom.
                resultMessageModels = _resgatarService.CouponAdd(parameter, addCouponModels);
            }
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
            {
                // Free shipping is sent as a "%" coupon with value "0.00"; the shipping benefit is
                // attached by the relation call that follows.
                addCouponModels = new AddCouponModels()
                {
                    DiscountCoupon = new AddDataCouponModels
                    {
                        code = obj.CodigoCupom,
                        type = "%",
                        description = premioCupom.Description,
                        value = "0.00",
                    }
                };

                //Cadastrar o Cupom.
                resultMessageModels = _resgatarService.CouponAdd(parameter, addCouponModels);
                // Requires the Id returned by CouponAdd, so the coupon must exist before it is
                // linked to shipping.
                _resgatarService.CouponAddRelationShipping(parameter, resultMessageModels.Id);
            }
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId) && !string.IsNullOrWhiteSpace(premioPostgreSql.CodigoProduto))
            {
                // Only the part before the first hyphen is searched, so "123-azul" looks up "123";
                // a code without a hyphen is used whole.
                var produto = premioPostgreSql.CodigoProduto.Contains("-") ? premioPostgreSql.CodigoProduto.Split('-')[0] : premioPostgreSql.CodigoProduto;

                var objProdutoModels = _resgatarService.ProductFilter(parameter, produto);

                // A failed lookup aborts before any coupon is created in Tray.
                if (objProdutoModels == null)
                    throw new Exception("Nenhum produto encontrado");

                // A 100 percent coupon, tied to the found product by the relation call below.
                addCouponModels = new AddCouponModels()
                {
                    DiscountCoupon = new AddDataCouponModels
                    {
                        code = obj.CodigoCupom,
                        type = "%",
                        description = premioCupom.Description,
                        value = "100.00"
                    }
                };

                resultMessageModels = _resgatarService.CouponAdd(parameter, addCouponModels);
                _resgatarService.CouponAddRelationProduct(parameter, resultMessageModels.Id, new DiscountCouponProductModels
                {
                    DiscountCouponProduct = new List<DataDiscountCouponProductModels>
                    {
                        new DataDiscountCouponProductModels
                        {
                            // The relation carries the product Id returned by Tray's filter, not
                            // the prize's own code.
                            product_id = objProdutoModels.Product.Id
                        }
                    }
                });
            }else if (obj.Integracao.ResgateManual)
            {
                //Validando o saldo.
                ValidarSaldo(obj, premioPostgreSql);
          
                // Approval request for the parent store and the member's document, created active
                // and not yet approved, and tagged with the Tray partner group.
                var premioAcao = new PremioAprovarViewModel()
                {
                    AccountManager = obj.ResponsavelCadastro,
                    StoreId = obj.MembroPaiId,
                    Active = true,
                    Approved = false,
                    AwardId = premioPostgreSql.Id,
                    PartnerId = this.GrupoParceiroId,
                    Document = obj.Documento
                };
                
                // A request is added only when the engine object has no PremioAprovarId yet, so
                // repeating the redemption for an existing approval adds nothing; the view model
                // is returned either way.
                if(obj.PremioAprovarId == null)
                    _premioAprovarService.Adicionar(premioAcao);
                // No coupon exists in this path, so the code is cleared on the log model.
                premioCupom.Code = null;

                // Returns early and skips the PartnerCouponId assignment at the end.
                return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupom, premioAcao);
            }
            else
                throw new Exception("Nenhum tipo de prêmio compatível com a integração, verifique");
            
            // The partner coupon id recorded is the code that was sent, not the Id that Tray
            // returned.
            premioCupom.PartnerCouponId = addCouponModels.DiscountCoupon.code;

            //ADICIONADO OUTRO RETORNO PARA MOSTRAR O CUPONS E O SEU RETORNO BRUTO
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupom, addCouponModels);
        }

        /// <summary>
        /// Método que irá se caso haver a necessidade de realizar alguma validação antes de resgatar na loja parceira.
        /// </summary>
        /// <param name="obj"></param>
        private void ValidarSaldo(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            
        }
    }
}
