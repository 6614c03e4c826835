/*
 * Builds the purchase-scoring entry for a Vtex order. The order JSON in obj.DetailSale is
 * deserialized, and the first active transaction's payment name picks the payment type. The
 * order's Items and Discounts totals give the real value, and the base class fills the points. An
 * MD5 of a fixed set of fields becomes obj.Key, and the descriptions get defaults plus appended
 * order text. When a request entity is passed, the results are also copied onto it; that copy is
 * the only difference between the two PreencherChave overloads.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoVtexService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro { get { return SettingsEnum.Parceiros.Vtex; } }

        public void PreencherChave(MotorDePontoViewModel obj) { Preencher(obj); }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request) { Preencher(obj, request); }

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            // A blank DetailSale is rejected before anything on obj is changed.
            if (String.IsNullOrWhiteSpace(obj.DetailSale))
                throw new Exception("Informe o detalhe do pedido.");

            // Seeds the fields that are hashed into the key; the order-specific entries are added
            // after scoring. The hash covers the serialized dictionary, so changing any entry or
            // its insertion order changes the keys produced.
            var reChave = new Dictionary<string, string>(0)
            {
                { "type", SettingsEnum.TipoPontucacao.Compra.ToString() },
                { "storeId", obj.StoreId.ToString() },
                { "document", obj.Document },
                { "partner", obj.Partner.ToString() }
            };

            var pedido = JsonConvert.DeserializeObject<PedidoObjetoModels>(obj.DetailSale);

            // Takes the first active transaction, then its first payment with a non-blank
            // PaymentSystemName. A missing link anywhere in the chain yields null, which leaves
            // PaymentType as it was.
            var PaymentSystemName = pedido?.PaymentData?.Transactions?.Where(x => x.IsActive).FirstOrDefault()?.Payments?.Where(x => !String.IsNullOrWhiteSpace(x.PaymentSystemName)).FirstOrDefault()?.PaymentSystemName;
            // The checks run in this order and the first substring found in the lowered name wins.
            // For example, "Mastercard Debit" becomes Cash at the debit check before the
            // mastercard check is reached. A name that matches none of them leaves PaymentType
            // unchanged.
            if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("boleto"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Boleto;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("cash"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cash;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("hipercard"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("credit"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("debit"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cash;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("pix"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Pix;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("dranded"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("mastercard"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;
            else if (!String.IsNullOrWhiteSpace(PaymentSystemName) && Util.ToLowerCase(PaymentSystemName).Contains("visa"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;

            // RealValue is computed first so it is in place on obj when PreencherPontosPorCompra
            // runs.
            obj.RealValue = ValorASerPontuado(pedido);
            PreencherPontosPorCompra(obj);

            reChave.Add("clientId", pedido.ClientProfileData.UserProfileId);
            reChave.Add("orderId", pedido.OrderId);
            reChave.Add("shopForSale", obj.ShopForSale.ToString());

            // The key depends on type, store, document, partner, client, order id and the shop
            // flag, in that insertion order.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(reChave));

            // The defaults apply only when the caller left these blank; any given text is kept.
            obj.ShortDescription        = !String.IsNullOrWhiteSpace(obj.ShortDescription)    ? obj.ShortDescription   : "Compra";
            obj.ShortDescriptionUsa     = !String.IsNullOrWhiteSpace(obj.ShortDescriptionUsa) ? obj.ShortDescriptionUsa: "Purchase";

            // Both long descriptions are appended to, so running twice on the same obj repeats the
            // order text. This call passes an empty first argument where the English call passes
            // obj.Language.
            obj.LongDescription         += RManagerLang.Vtex("", pedido.OrderId, pedido.Status, pedido.Value, obj.ShopForSale.ToString(), obj.Language == null ? null : MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));
            // When Language is null, null is appended, which leaves the existing text unchanged.
            obj.LongDescriptionUsa      += obj.Language == null ? null : RManagerLang.Vtex(obj.Language, pedido.OrderId, pedido.Status, pedido.Value, obj.ShopForSale.ToString(), obj.Language == null ? null : MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            // Copies the computed value, key, descriptions, points and the raw order JSON onto the
            // entity.
            if (request != null)
            {
                request.ValorReais             = obj.RealValue;
                request.Chave                  = obj.Key;
                request.DescricaoCurta         = obj.ShortDescription;
                request.DescricaoCurtaUsa      = obj.ShortDescriptionUsa;
                request.DescricaoLonga         = obj.LongDescription;
                request.DescricaoLongaUsa      = obj.LongDescriptionUsa;
                request.Pontos                 = obj.Points;
                request.DetalheVenda           = obj.DetailSale;
            }
        }

        private static decimal ValorASerPontuado(PedidoObjetoModels pedido)
        {
            // Totals are read as whole numbers whose last two digits are cents. Discounts are
            // added, so they lower the total only when they are stored as negative values.
            var valorTotal = Convert.ToDecimal(pedido.Totals.Where(x => x.Id.Equals("Items")).Sum(x => x.Value));

            //DISCOUNT
            var discounts = pedido.Totals.Where(x => x.Id.Equals("Discounts"));
            var totalDiscounts = discounts?.Sum(x => x.Value);

            valorTotal += totalDiscounts ?? decimal.Zero;

            // Example: Items 12345 and Discounts -345 give 12000, so str is "12000", which splits
            // into "120" and "00" and is parsed as "120,00". PadLeft turns a total of 5 into
            // "005", which gives "0,05".
            var str = valorTotal.ToString().PadLeft(3, '0');
            var realValue = str.Substring(0, str.Length - 2);
            var realCent = str.Substring(realValue.Length, 2);
            // The comma counts as the decimal separator only when _currentUICulture uses one;
            // otherwise TryParse fails and result stays 0.
            decimal.TryParse(realValue + "," + realCent, NumberStyles.AllowDecimalPoint, _currentUICulture, out decimal result);

            return result;
        }

        private static decimal ValorASerPontuadoOldOld(PedidoObjetoModels pedido)
        {
            decimal valorTotalItems = ValorItemsOld(pedido);
            decimal valorTotalDesconto = ValorDescontoOld(pedido);

            return (valorTotalItems - valorTotalDesconto);
        }

        private static decimal ValorItemsOld(PedidoObjetoModels pedido)
        {
            var valorTotal = Convert.ToDecimal(pedido.Totals.Where(x => x.Id.Equals("Items")).Sum(x => x.Value));

            var str = valorTotal.ToString();
            var realValue = str.Substring(0, str.Length - 2);
            var realCent = str.Substring(realValue.Length, 2);
            decimal.TryParse(realValue + "," + realCent, NumberStyles.AllowDecimalPoint, _currentUICulture, out decimal result);

            return result;
        }

        private static decimal ValorDescontoOld(PedidoObjetoModels pedido)
        {
            var valorTotal = Convert.ToDecimal(pedido.Totals.Where(x => x.Id.Equals("Discounts")).Sum(x => x.Value));

            var str = valorTotal.ToString().Replace("-", "");
            var realValue = str.Substring(0, str.Length - 2);
            var realCent = str.Substring(realValue.Length, 2);
            decimal.TryParse(realValue + "," + realCent, NumberStyles.AllowDecimalPoint, _currentUICulture, out decimal result);

            return result;
        }

        private static decimal ValorASerPontuadoOld(PedidoObjetoModels pedido)
        {
            var valorTotal = pedido?.Totals?.Where(x => !x.Id.Equals("Shipping") && !x.Id.Equals("Tax"))?.Sum(x => x.Value);
            var str = Convert.ToString(valorTotal.Value);
            var realValue = str.Substring(0, str.Length - 2);
            var realCent = str.Substring(realValue.Length, 2);
            decimal.TryParse(realValue + "," + realCent, NumberStyles.AllowDecimalPoint, _currentUICulture, out decimal result);

            return result;
        }
    }
}
