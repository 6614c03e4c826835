/*
 * Derives the key, payment type and descriptions for a Dooca order stored as JSON in DetailSale.
 * Preencher maps the payment method to a scoring type and calls PreencherPontosPorCompra. It then
 * hashes the customer and order ids with the store, document, partner and shop into obj.Key and
 * appends a localized order summary. Both PreencherChave overloads use it; the two-argument one
 * also writes the results onto the request entity.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoDoocaService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Dooca;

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
            chave.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            chave.Add("storeId", obj.StoreId.ToString());
            chave.Add("document", obj.Document);
            chave.Add("partner", obj.Partner.ToString());

            var pedido = JsonConvert.DeserializeObject<DatumDoocaOrderViewModels>(obj.DetailSale);

            // The comparisons are exact and case-sensitive: "billet" and "paypal" map to Billet,
            // "manual" to Dinheiro and "creditcard" to A_Vista. "CreditCard" or any other value
            // leaves PaymentType unchanged, and a null Payment throws here.
            if (pedido.Payment.Method == "billet" || pedido.Payment.Method == "paypal")
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Billet;
            else if (pedido.Payment.Method == "manual")
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Dinheiro;
            else if (pedido.Payment.Method == "creditcard")
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.A_Vista;

            PreencherPontosPorCompra(obj);

            chave.Add("clientId", pedido.Customer.Id.ToString());
            chave.Add("saleId", pedido.Id.ToString());
            chave.Add("shopForSale", obj.ShopForSale.ToString());

            // The hash covers storeId as well as the order id, so the same order id under another
            // store still gets its own key.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";
            // Shipping.Price is read only when Language is set, so a missing Shipping object fails
            // only in that case.
            obj.LongDescription += obj.Language == null ? null : RManagerLang.Dooca(obj.Language, $"Id: {pedido.Id}", pedido.PaymentStatus, pedido.Discount, pedido.Shipping.Price,
                pedido.Total, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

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
