/*
 * Fills a MotorDePontoViewModel from a Shopify sale. It parses the order JSON in DetailSale and
 * takes the value to be scored from it. It then runs the base class's per-purchase points step,
 * derives an MD5 key from a fixed set of sale fields and fills the short and long descriptions.
 * Both public PreencherChave overloads share Preencher, and the second also copies the results
 * onto the given PostgreSQL record.
 */
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Shopify.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoShopifyService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        /// <summary>
        /// Marks this IMotorDePontoChaveService implementation as the one for the Shopify partner.
        /// </summary>
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Shopify;

        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            // Document is rewritten in place before it enters the key, so the caller's model keeps
            // the rewritten value.
            obj.Document = obj.Document.ToReplaceCpfCnpj();

            // Entry names, values and insertion order all feed the JSON that gets hashed, so
            // renaming, reordering or adding entries changes the key for the same sale.
            var keyContent = new Dictionary<string, string>(0);
            keyContent.Add("type", SettingsEnum.TipoPontucacao.PorCompra.ToString());
            keyContent.Add("storeId", obj.StoreId.ToString());
            keyContent.Add("document", obj.Document);
            keyContent.Add("partner", obj.Partner.ToString());

            var detailSale = JsonConvert.DeserializeObject<OrderPedidosModels>(obj.DetailSale);
            // RealValue is set before PreencherPontosPorCompra runs, and ShopForSale is read into
            // the key only after that call.
            obj.RealValue = ValorASerPontuado(detailSale);

            PreencherPontosPorCompra(obj);

            keyContent.Add("clientId", detailSale.Customer.Id.ToString());
            keyContent.Add("saleId", detailSale.Id.ToString());
            keyContent.Add("orderNumber", detailSale.OrderNumber);
            keyContent.Add("shopForSale", obj.ShopForSale.ToString());

            // Equal field values produce equal JSON and so an equal key, meaning the same sale
            // processed twice gets the same Key.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(keyContent));

            // The localized text is used only when no short description was supplied;
            // LongDescription is appended to, so repeated calls accumulate text.
            obj.ShortDescription = (!string.IsNullOrWhiteSpace(obj.ShortDescription)) ? obj.ShortDescription : _localizers["lbcompra"];
            obj.LongDescription += Util.ToConcat(_localizers["msxgshopify"], new object[]
            {
                detailSale.Id.ToString(),
                detailSale.FinancialStatus,
                detailSale.CurrentTotalDiscounts,
                detailSale.TotalShippingPriceSet?.ShopMoney.Amount,
                detailSale.TotalLineItemsPrice,
                detailSale.TotalLineItemsPrice,
                detailSale.CurrentTotalTax,
                obj.ShopForSale.ToString(),
                MotorDePontoPostgreSqlValidation.Regra(_language, obj.Settings)
            });

            // Without a request, only the view model changes; with one, its key, descriptions and
            // points mirror the model.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.Pontos = obj.Points;
            }
        }

        private static decimal ValorASerPontuado(OrderPedidosModels pedido)
        {
            // Example: items 100, discounts 10, tax 5 and shipping 15 give 70; when there is no
            // shipping set, shipping counts as 0.
            var calc = Util.ToDecimal(pedido.TotalLineItemsPrice) - Util.ToDecimal(pedido.CurrentTotalDiscounts) - Util.ToDecimal(pedido.CurrentTotalTax) - (pedido.TotalShippingPriceSet != null ? Util.ToDecimal(pedido.TotalShippingPriceSet.ShopMoney.Amount) : 0m);
            // A negative result, such as discounts above the item total, is clamped to zero.
            if (calc <= 0)
                calc = 0;
            return calc;
        }
    }
}
