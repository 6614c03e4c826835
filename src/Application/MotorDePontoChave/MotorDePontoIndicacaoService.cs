/*
 * Builds the key and bilingual descriptions for a referral points entry. It is selected by scoring
 * type through IMotorDePontoChaveTipoService rather than by partner. Unlike the purchase services,
 * it reads no order JSON and never calls PreencherPontosPorCompra, so request.Pontos is left
 * untouched. The key hashes store, document, order id, indication and coupon.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoIndicacaoService : BaseMotorDePontoService, IMotorDePontoChaveTipoService
    {
        public SettingsEnum.TipoPontucacao TipoPontucacao => SettingsEnum.TipoPontucacao.Indicacao;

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
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var chave = new Dictionary<string, string>(capacity: 0);
            chave.Add("type", SettingsEnum.TipoPontucacao.Indicacao.ToString());
            chave.Add("storeId", obj.StoreId.ToString());
            chave.Add("document", obj.Document);
            chave.Add("orderId", obj.OrderId);
            // Indication and coupon pass through Util.ToLowerCase before hashing, so inputs it
            // maps to the same text give the same key.
            chave.Add("givenIndication", Util.ToLowerCase(obj.GivenIndication));
            chave.Add("coupon", Util.ToLowerCase(obj.Coupon));

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Indicação";
            obj.ShortDescriptionUsa = !string.IsNullOrWhiteSpace(obj.ShortDescriptionUsa) ? obj.ShortDescriptionUsa : "Indication";

            // LongDescription is assigned, not appended, which replaces any caller text. The
            // Portuguese version uses an empty language and day-first dates, while the English one
            // uses obj.Language and year-first dates.
            obj.LongDescription = RManagerLang.Indicacao("", Util.DataHoraBrasilia.ToString("dd/MM/yyyy HH:mm:ss"),
                obj.ShopForSale.ToString(), obj.GivenIndication);

            // The clock is read again here, so the two timestamps can differ if a second boundary
            // passes between the reads.
            obj.LongDescriptionUsa = obj.Language == null ? null : RManagerLang.Indicacao(obj.Language, Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss"),
                obj.ShopForSale.ToString(), obj.GivenIndication);

            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoCurtaUsa = obj.ShortDescriptionUsa;
                request.DescricaoLonga = obj.LongDescription;
                request.DescricaoLongaUsa = obj.LongDescriptionUsa;
            }
        }
    }
}
