/*
 * Turns an Irroba sale held in a MotorDePontoViewModel into a purchase entry. Preencher normalizes
 * the document, parses DetailSale as order data and runs the base class's purchase-points step. It
 * then hashes customer, order and store fields into obj.Key and sets the default and localized
 * descriptions. Both PreencherChave overloads lead to that one method; only the two-argument one
 * also copies the results onto a PostgreSQL entity.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoIrrobaService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.Irroba;

        /// <summary>
        /// Fills only the view model, because request keeps its null default.
        /// </summary>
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
            // The document is normalized before it enters the key, so the hash is built from the
            // normalized form.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var dataChave = new Dictionary<string, string>(0);
            dataChave.Add("type", TipoPontucacao.Compra.ToString());
            dataChave.Add("storeId", obj.StoreId.ToString());
            dataChave.Add("document", obj.Document);
            dataChave.Add("partner", obj.Partner.ToString());

            var dados = Util.ConvertStringToObject<DataOrderObjModels>(obj.DetailSale);

            // A missing OrderTotal or no line with Code "coupon" leaves valorDesconto null; a
            // found value goes through Util.ToDecimal before it becomes text.
            var cupom = dados.OrderTotal?.FirstOrDefault(x => x.Code == "coupon");
            var valorDesconto = cupom is null ? null : Util.ToDecimal(cupom.Value).ToString();

            var subTotal = dados.OrderTotal?.FirstOrDefault(x => x.Code == "sub_total");
            var valorBruto = subTotal is null ? null : Util.ToDecimal(subTotal.Value).ToString();

            PreencherPontosPorCompra(obj);

            dataChave.Add("clientId", dados.CustomerId.ToString());
            dataChave.Add("saleId", dados.OrderId.ToString());
            dataChave.Add("shopForSale", obj.ShopForSale.ToString());

            // Key is an MD5 hash of the serialized entries, so a change in any value, entry name
            // or set of entries gives a different key.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(dataChave));

            // A null, empty or whitespace ShortDescription becomes "Compra"; any other text is
            // kept.
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            obj.LongDescription += obj.Language == null
                ? null
                : RManagerLang.Irroba(obj.Language, dados.OrderId.ToString(), dados.OrderStatusId.ToString(), valorDesconto, valorBruto, obj.ShopForSale.ToString(), Validations.PostgreSql.MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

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
