/*
 * Turns a sale payload in the ResultPedidoModels shape into a purchase scoring entry. It
 * normalizes the document, deserializes DetailSale, sets RealValue, and fills points through the
 * base class. It then hashes a dictionary of identifying fields into Key and builds the
 * descriptions. The second PreencherChave overload also copies the results onto a
 * MotorDePontoPostgreSql entity. The first updates only the view model.
 */
namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    using LordaVio.Shared.Domain.Application.MotorDePonto;
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using LordaVio.Shared.Domain.Interfaces.Application;
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Domain.Validations.PostgreSql;
    using LordaVio.Shared.Packages.Common.Enums;
    using LordaVio.Shared.Packages.Common.Helpers;
    using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class MotorDePontoEcomPlusService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.EcomPlus;

        #region IMotorDePontoChaveService

        public void PreencherChave(MotorDePontoViewModel obj) => Preencher(obj);

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request) => Preencher(obj, request);

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            // Normalized before it goes into the key, so the hash depends on the normalized
            // document and not on the raw input.
            obj.Document = obj.Document.ToReplaceCpfCnpj();

            // The names and values added here determine the hash. Adding or renaming an entry, or
            // changing a value, produces keys that no longer equal those computed before.
            // Dictionary.Add throws ArgumentException on a repeated name.
            var chave = new Dictionary<string, string>(0);
            chave.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            chave.Add("storeId", obj.StoreId.ToString());
            chave.Add("document", obj.Document);
            chave.Add("partner", obj.Partner.ToString());

            // DetailSale must hold JSON for this model. Amount is dereferenced without a check
            // below, so a payload without it throws.
            var pedido = JsonConvert.DeserializeObject<ResultPedidoModels>(obj.DetailSale);

            obj.RealValue = ValorASerPontuado(pedido);
            PreencherPontosPorCompra(obj);

            // Both clientId and saleId take the order Id. The order Number is added separately as
            // orderNumber.
            chave.Add("clientId", pedido.Id);
            chave.Add("saleId", pedido.Id);
            chave.Add("orderNumber", pedido.Number.ToString());
            chave.Add("shopForSale", obj.ShopForSale.ToString());

            // Key is the MD5 hash of the dictionary serialized to JSON.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            // Keeps a caller-supplied short description and falls back to the localized lbcompra
            // text only when it is blank.
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : _localizers["lbcompra"];

            // The += appends, so calling this twice on the same object adds the order summary
            // twice.
            obj.LongDescription += Util.ToConcat(_localizers["msxgli"], pedido.Number.ToString(),
                                                                        pedido.Status,
                                                                        pedido.Amount.Discount,
                                                                        pedido.Amount.Freight,
                                                                        pedido.Amount.Subtotal,
                                                                        pedido.Amount.Total,
                                                                        obj.ShopForSale.ToString(),
                                                                        MotorDePontoPostgreSqlValidation.Regra(_language, obj.Settings));

            // Without a request entity only the view model is updated; with one, the key, both
            // descriptions, value and points are copied onto it.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.ValorReais = obj.RealValue;
                request.Pontos = obj.Points;
            }
        }

        /// <summary>
        /// Scores the subtotal minus the discount, without freight, clamped at zero. For example,
        /// subtotal 100 with discount 30 gives 70, while subtotal 50 with discount 80 gives -30,
        /// which becomes 0.
        /// </summary>
        private static decimal ValorASerPontuado(ResultPedidoModels pedido)
        {

            decimal valorASerPontuado = pedido.Amount.Subtotal - pedido.Amount.Discount;

            if (valorASerPontuado <= 0)
                valorASerPontuado = 0;

            return valorASerPontuado;
        }

        #endregion

    }
}
