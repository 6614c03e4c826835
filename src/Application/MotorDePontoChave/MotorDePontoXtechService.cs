/*
 * Derives the deduplication key and descriptions of a points entry for an Xtech sale. Preencher
 * parses obj.DetailSale as an Xtech order and calls the base class's PreencherPontosPorCompra. It
 * then hashes the store, document, partner and order identifiers into obj.Key and builds the short
 * and long descriptions. The overload that takes an entity also copies those values and Points
 * into it. No payment type is derived here.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Xtech.Models;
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

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    /// <inheritdoc cref="IMotorDePontoChaveService" />
    public class MotorDePontoXtechService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Xtech;



        public void PreencherChave(MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }
        
        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        /// <summary>
        /// When request is null, only obj is filled. obj.Document is rewritten in place through
        /// ToReplaceCpfCnpj before it is used in the key.
        /// </summary>
        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            #region Chave
            obj.Document = obj.Document.ToReplaceCpfCnpj();
            // The key is the MD5 of this dictionary serialized to JSON, so the key names, values
            // and insertion order all affect it. Renaming or reordering entries changes every
            // newly computed Key. Add throws on a repeated key name.
            var dic = new Dictionary<string, string>(0);
            dic.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            dic.Add("storeId", obj.StoreId.ToString());
            dic.Add("document", obj.Document);
            dic.Add("partner", obj.Partner.ToString());
            // DetailSale has to hold an Xtech order update payload, because its fields are read
            // below without a null check.
            var result = JsonConvert.DeserializeObject<OrderUpdateModels>(obj.DetailSale);

            //----------------------------------------------
            PreencherPontosPorCompra(obj);
            //----------------------------------------------

            dic.Add("clientId", result.OrderCustomerId);
            dic.Add("saleId", result.OrderId);
            dic.Add("orderNumber", result.OrderOrderNumber.ToString());
            dic.Add("shopForSale", obj.ShopForSale.ToString());
            // The same order, store, document and ShopForSale always hash to the same Key.
            obj.Key = JsonConvert.SerializeObject(dic).GetMd5Hash();
            #endregion

            //descrição por criterio
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : SettingsEnum.TipoPontucacao.Compra.ToDescription();
            // The order number and id are joined into one label. For example, number 123 and id
            // "abc" give "Número: 123 - Id: abc". The text is appended, so a repeated call on the
            // same obj duplicates it, and a null Language appends nothing.
            obj.LongDescription += obj.Language?.Xtech($"Número: {result.OrderOrderNumber} - Id: {result.OrderId}", result.OrderStatus, result.OrderCouponDiscount, result.OrderShipping, result.OrderSubtotal, result.OrderTotal, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));
            //--------------------------------------------

            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                // Points is whatever value obj holds after PreencherPontosPorCompra ran above.
                request.Pontos = obj.Points;
            }
        }

    }
}
