/*
 * Derives the deduplication key, payment type and descriptions of a points entry for a WooCommerce
 * sale. Preencher parses the order JSON in obj.DetailSale and picks obj.PaymentType from the
 * payment method title. It then calls the base class's PreencherPontosPorCompra, hashes the sale's
 * identifying fields into obj.Key, and sets the short and long descriptions. Both public
 * PreencherChave overloads run the same logic. The second overload also copies the key,
 * descriptions and Points into the given entity.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    /// <inheritdoc cref="IMotorDePontoChaveService" />
    public class MotorDePontoWooCommerceService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.WooCommerce;



        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        /// <summary>
        /// When request is null, only obj is filled. Either way obj is changed in place, including
        /// obj.Document.
        /// </summary>
        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            #region Chave

            // Document is normalized before it enters the key, so different input formats of the
            // same document give the same hash.
            obj.Document = obj.Document.ToReplaceCpfCnpj();
            // The key is the MD5 of this dictionary serialized to JSON, so the set of keys, their
            // values and the order they are added all shape the hash. Changing any of them makes
            // new keys differ from ones already stored. Add throws on a repeated key name.
            var dic = new Dictionary<string, string>(0);
            dic.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            dic.Add("storeId", obj.StoreId.ToString());
            dic.Add("document", obj.Document);
            dic.Add("partner", obj.Partner.ToString());
            // DetailSale is required to hold a WooCommerce order object, because result's fields
            // are read below without a null check.
            var result = JsonConvert.DeserializeObject<OrderModels>(obj.DetailSale);
            // The branches test the lowercased title for substrings in this order, and the first
            // match wins. For example, "Cartão de Crédito (Stripe)" matches "cartão de crédito"
            // and gives CartaoCredito. A blank title, or one matching none of the substrings,
            // leaves PaymentType as it was.
            if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("paypal"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Paypal;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("boleto"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Paypal;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("transferência"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Deposito;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("cartão de crédito"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.CartaoCredito;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("vale refeição"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.CartaoCredito; //vale
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("dinheiro"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Dinheiro;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("cheque"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cheque;
            }
            else if (!string.IsNullOrWhiteSpace(result.PaymentMethodTitle) && result.PaymentMethodTitle.ToLowerCase().Contains("cartão de débito"))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Dinheiro;  //debito
            }

            //----------------------------------------------
            PreencherPontosPorCompra(obj);
            //----------------------------------------------

            dic.Add("clientId", result.CustomerId.ToString());
            dic.Add("saleId", result.Id.ToString());
            dic.Add("orderId", result.OrderKey.ToString());
            dic.Add("saleNumber", result.Number.ToString());
            dic.Add("shopForSale", obj.ShopForSale.ToString());
            // The hash covers the store, document, partner, customer, order id, order key, number
            // and ShopForSale, so the same sale processed again gives the same Key.
            obj.Key = JsonConvert.SerializeObject(dic).GetMd5Hash();

            #endregion

            //descrição por criterio
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : SettingsEnum.TipoPontucacao.Compra.ToDescription();
            // The localized text is appended, not assigned, so calling this twice on the same obj
            // repeats it. When Language is null, the null-conditional yields null and nothing is
            // appended.
            obj.LongDescription += obj.Language?.Woo(result.Id.ToString(), result.Status, result.DiscountTotal, result.ShippingTotal, result.Total, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));
            //--------------------------------------------

            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                // Points is copied as it stands after PreencherPontosPorCompra ran above.
                request.Pontos = obj.Points;
            }
        }

    }
}
