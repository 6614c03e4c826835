/*
 * Redeems points in a WBuy store by creating a coupon through IWBuyService, authenticated with the
 * integration's ApiKey and ChaveSeguranca. Resgatar rejects a missing or inactive integration,
 * then fills and validates the log model. The coupon expires fifteen years after the current
 * Brasília time and gets a type mapped from the prize category. Its value is also picked by
 * category, and product prizes take the store's own price for the product. Any response code other
 * than 200 aborts; otherwise the WBuy coupon Id is recorded and returned with the raw response.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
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

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    /// <summary>
    /// Serviço de resgate de pontos na Loja WBuy.
    /// </summary>
    public class ResgatarWBuyService : BaseMotorDePontoService, IResgatarNoParceiroService
    {
        #region Atributos e Construtores
        /// <summary>
        /// WBuy API client used for product prices and coupon creation.
        /// </summary>
        private readonly IWBuyService _resgatarService;

        public ResgatarWBuyService(IWBuyService resgatarService)
        {
            _resgatarService = resgatarService;
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Obtém o Id Grupo Parceiro WBuy
        /// </summary>
        public Guid GrupoParceiroId => Settings.GrupoParceiroWBuyId;
        #endregion
        /// <summary>
        /// Método que irá realizar os procedimentos de resgatar.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public KeyValuePair<PremioCupomLogViewModel, object> Resgatar(MotorDePontoPostgreSql obj, PremioPostgreSql premioPostgreSql)
        {
            // A null integration and an inactive one are both rejected before any WBuy call.
            if (obj.Integracao == null || obj.Integracao.Ativo == false)
                throw new Exception("Nenhuma integração realizada, verifique");

            //Instanciando a model
            var premioCupom = new PremioCupomLogViewModel();

            //Preenchendo o Id do Parceiro
            premioCupom.PreencherCampos(obj, premioPostgreSql);
            premioCupom.PartnerGroupId = this.GrupoParceiroId;

            //Instanciando o CupomSendModels.
            var objCupomSendModels = new CupomSendModels() {
                cupom = obj.CodigoCupom,
                 vencimento = Util.DataHoraBrasilia.AddYears(15).ToString("yyyy-MM-dd"),
                 tipo = Util.TypeAwardWBuy(premioPostgreSql.PremioCategoriaId).ToString()
            };

            // Runs after the coupon body is built but before its value is set or sent.
            LordaVio.Shared.Domain.Validations.PremioCupomLogViewModelValidation.Validar(premioCupom, obj.CodigoCupom);

            // Fixed and discount prizes both send RemoveDecimal of ValorCupom, and the tipo set
            // above tells the two apart. Free shipping sends "0". Any other non-product category
            // leaves valor unset.
            if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "fixed")
                objCupomSendModels.valor = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "discount")
                objCupomSendModels.valor = RemoveDecimal(premioPostgreSql.ValorCupom).ToString();
            else if (Util.TypeAwardByStr(premioPostgreSql.PremioCategoriaId) == "free-shipping")
                objCupomSendModels.valor = "0";
            else if (Util.IsProductAward(premioPostgreSql.PremioCategoriaId))
            {
                // The price is fetched with the full CodigoProduto, hyphens included.
                var precoProdutoModels = _resgatarService.ProdutoObterPreco(obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, premioPostgreSql.CodigoProduto);

                if (precoProdutoModels == null)
                    throw new Exception("Nenhum produto encontrado.");

                // Takes the first entry with a promotional price above zero. decimal.Parse inside
                // the predicate throws on an unparsable or null ValorPromo, while a null Data or
                // no match leaves precoPromocional at 0.
                decimal.TryParse(precoProdutoModels.Data?.FirstOrDefault(x => decimal.Parse(x.ValorPromo) > 0)?.ValorPromo, out var precoPromocional);

                //Verificando se o produto esta em promoção.
                if (precoPromocional > 0)
                {
                    // A promotional price wins over the list price. Otherwise the first positive
                    // Valor is used, and if there is none, valor stays null.
                    objCupomSendModels.valor = precoProdutoModels.Data?.FirstOrDefault(x => decimal.Parse(x.ValorPromo) > 0)?.ValorPromo;
                }
                else
                    objCupomSendModels.valor = precoProdutoModels.Data?.FirstOrDefault(x => decimal.Parse(x.Valor) > 0)?.Valor;
            }
            // Turns a comma decimal separator into a dot for every category, so "49,90" is sent as
            // "49.90".
            if (!string.IsNullOrWhiteSpace(objCupomSendModels.valor) && objCupomSendModels.valor.Contains(","))
                objCupomSendModels.valor = objCupomSendModels.valor.Replace(",", ".");

            //Resgatar o cupom na loja do parceiro.
            var resultado = _resgatarService.CupomCreate(obj.Integracao.ApiKey, obj.Integracao.ChaveSeguranca, objCupomSendModels);

            // Any code other than 200 fails with a generic message; on 200, Data.Id is read
            // without a null check.
            if (resultado.ResponseCode != 200)
                throw new Exception("Desculpe, ocorreu algum erro ao tentar gerar seu voucher, tente novamente por favor.");

            // Records the Id that WBuy returned rather than the coupon code that was sent.
            premioCupom.PartnerCouponId = resultado.Data.Id;

            //ADICIONADO OUTRO RETORNO PARA MOSTRAR O CUPONS E O SEU RETORNO BRUTO
            return new KeyValuePair<PremioCupomLogViewModel, object>(premioCupom, resultado);
        }
    }
}
