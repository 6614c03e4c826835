/*
 * Fills the purchase entry for a Kruzer sale. The document is normalized, DetailSale is
 * deserialized into CupomRetornoModels and the base purchase-points step runs. obj.Key is then
 * hashed from the type, store, document, partner and shopForSale entries alone. No localized long
 * description is appended here. When request is given, it receives the key, descriptions and
 * points.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Kruzer.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoKruzerService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.Kruzer;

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

            var dados = JsonConvert.DeserializeObject<CupomRetornoModels>(obj.DetailSale);

            PreencherPontosPorCompra(obj);

            dataChave.Add("shopForSale", obj.ShopForSale.ToString());
            // No customer or sale id is hashed, so two sales with the same store, document,
            // partner and ShopForSale give the same key.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(dataChave));
           
            // A blank ShortDescription falls back to "Compra".
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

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
