/*
 * Builds the purchase entry for a NuvemShop order. Preencher normalizes the document, deserializes
 * DetailSale into OrderModels and maps the payment method to a PaymentType. Only then does it run
 * the base purchase-points step. It hashes the customer identification and order id with the store
 * and partner data into obj.Key, appends a localized order summary and copies the results onto
 * request when given.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoNuvemShopService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.NuvemShop;

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
           Preencher(obj, request);
        }

        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var dataChave = new Dictionary<string, string>(0);
            dataChave.Add("type", TipoPontucacao.Compra.ToString());
            dataChave.Add("storeId", obj.StoreId.ToString());
            dataChave.Add("document", obj.Document);
            dataChave.Add("partner", obj.Partner.ToString());

            var resulAPI = obj.DetailSale;

            var dados = JsonConvert.DeserializeObject<OrderModels>(resulAPI);

            // The method is checked for "boleto", then "debit_card", then "credit_card" after
            // Util.ToLowerCase, and the first match wins. For example, "Credit_Card" maps to
            // CartaoCredito, while an empty or unmatched method leaves PaymentType unchanged.
            // PaymentDetails must not be null here.
            if (!string.IsNullOrWhiteSpace(dados.PaymentDetails.Method) && Util.ToLowerCase(dados.PaymentDetails.Method).Contains("boleto"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Boleto;
            else if (!string.IsNullOrWhiteSpace(dados.PaymentDetails.Method) && Util.ToLowerCase(dados.PaymentDetails.Method).Contains("debit_card"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.CartaoDebito;
            else if (!string.IsNullOrWhiteSpace(dados.PaymentDetails.Method) && Util.ToLowerCase(dados.PaymentDetails.Method).Contains("credit_card"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.CartaoCredito;

            // PaymentType is already settled when this shared step runs.
            PreencherPontosPorCompra(obj);

            // The customer's Identification string, not a numeric id, goes into the key next to
            // the order Id.
            dataChave.Add("clientId", dados.Customer.Identification);
            dataChave.Add("saleId", dados.Id.ToString());
            dataChave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(dataChave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            // The order values are appended only when Language is set.
            obj.LongDescription += obj.Language == null
                ? null
                : RManagerLang.Nuvem(obj.Language, dados.Id.ToString(), dados.Status, dados.Discount, dados.ShippingCostOwner, dados.Subtotal, dados.Total, obj.ShopForSale.ToString(), Validations.PostgreSql.MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            // Without request, the results stay on obj alone.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.Pontos = obj.Points;
            }
        }
    }
}
