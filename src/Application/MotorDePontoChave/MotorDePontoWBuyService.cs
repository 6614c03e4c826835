/*
 * Builds the purchase-scoring entry for a WBuy sale. The document is normalized, the sale JSON in
 * obj.DetailSale is deserialized, and its payment type string picks the payment kind. The base
 * class then fills the points, and an MD5 of a fixed set of fields becomes obj.Key. Descriptions
 * get a default and appended sale text, and when a request entity is passed, the key, descriptions
 * and points are copied onto it.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;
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
    public class MotorDePontoWBuyService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro { get { return SettingsEnum.Parceiros.WBuy; } }

        public void PreencherChave(MotorDePontoViewModel obj) { Preencher(obj); }

        public void PreencherChave(MotorDePontoViewModel obj, MotorDePontoPostgreSql request) { Preencher(obj, request); }

        private void Preencher(MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            // The rewritten document stays on obj and is the value that enters the key.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var reChave = new Dictionary<string, string>(0)
            {
                { "type", SettingsEnum.TipoPontucacao.Compra.ToString() },
                { "storeId", obj.StoreId.ToString() },
                { "document", obj.Document },
                { "partner", obj.Partner.ToString() }
            };

            var wBuy = JsonConvert.DeserializeObject<DatumPedidoModels>(obj.DetailSale);

            // The first substring found in the lowered Pagamento.Tipo wins. A blank or unmatched
            // type leaves PaymentType unchanged.
            if (!string.IsNullOrWhiteSpace(wBuy.Pagamento.Tipo) && Util.ToLowerCase(wBuy.Pagamento.Tipo).Contains("boleto"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Boleto;
            else if (!string.IsNullOrWhiteSpace(wBuy.Pagamento.Tipo) && Util.ToLowerCase(wBuy.Pagamento.Tipo).Contains("account_money"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cash;
            else if (!string.IsNullOrWhiteSpace(wBuy.Pagamento.Tipo) && Util.ToLowerCase(wBuy.Pagamento.Tipo).Contains("depósito"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Pix;
            else if (!string.IsNullOrWhiteSpace(wBuy.Pagamento.Tipo) && Util.ToLowerCase(wBuy.Pagamento.Tipo).Contains("cartão"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Cartao;

            // No real value is derived from the sale before the points are filled.
            PreencherPontosPorCompra(obj);

            reChave.Add("clientId", wBuy.Cliente.Id);
            reChave.Add("saleId", wBuy.Id);
            reChave.Add("saleIdentification", wBuy.Identificacao);
            reChave.Add("shopForSale", obj.ShopForSale.ToString());

            // The hash covers type, store, document, partner, client id, sale id, identification
            // and the shop flag, in that insertion order; a change to any of them yields a
            // different key.
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(reChave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            // Appends rather than replaces, and adds nothing when Language is null. The detail
            // text joins the sale id and its identification into one argument.
            obj.LongDescription += obj.Language == null ? null : RManagerLang.wBuy(obj.Language, "Id: " + wBuy.Id + " Identificação: " + wBuy.Identificacao, wBuy.Status.Nome, wBuy.ValorTotal.Desconto, wBuy.Frete.Valor, wBuy.ValorTotal.Subtotal, wBuy.ValorTotal.Total, obj.ShopForSale.ToString(), obj.Language == null ? null : MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            // Only the key, short and long descriptions and points are copied onto the entity.
            if (request != null)
            {
                request.Chave                  = obj.Key;
                request.DescricaoCurta         = obj.ShortDescription;
                request.DescricaoLonga         = obj.LongDescription;
                request.Pontos                 = obj.Points;
            }
        }
    }
}
