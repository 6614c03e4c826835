/*
 * Builds the identity key, payment type and descriptions for a purchase imported from Bling.
 * Preencher normalizes the document, reads the order JSON from DetailSale and picks a payment type
 * from the installments before calling PreencherPontosPorCompra. It then hashes the key fields
 * with MD5 into obj.Key and appends a localized summary. Both PreencherChave overloads share it;
 * only the second also copies key, descriptions and points onto the request entity.
 */
using LordaVio.Shared.Data.Partners.ERP.Bling.Models;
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
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoBlingService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Bling;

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

            var pedido = JsonConvert.DeserializeObject<DetalhePedido>(obj.DetailSale);

            // Checks run in priority order over all installments, so any boleto wins over dinheiro
            // even when both appear. Pagar.me and page hiper also map to Billet. If no name
            // matches, PaymentType keeps its incoming value, and a null Parcelas list throws in
            // Any.
            if (pedido.Pedido.Parcelas.Any(x => Util.ToLowerCase(x.Parcela?.FormaPagamento?.Descricao) == "boleto"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Billet;
            else if (pedido.Pedido.Parcelas.Any(x => Util.ToLowerCase(x.Parcela?.FormaPagamento?.Descricao) == "dinheiro"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Dinheiro;
            else if (pedido.Pedido.Parcelas.Any(x => Util.ToLowerCase(x.Parcela?.FormaPagamento?.Descricao) == "pagar.me"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Billet;
            else if (pedido.Pedido.Parcelas.Any(x => Util.ToLowerCase(x.Parcela?.FormaPagamento?.Descricao) == "page hiper"))
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Billet;

            // Runs after PaymentType is set, so the points step receives obj with the chosen type
            // already in place.
            PreencherPontosPorCompra(obj);

            // The customer CNPJ field goes through the same ToReplaceCpfCnpj normalization as the
            // document before it joins the key.
            chave.Add("clientId", Util.ToReplaceCpfCnpj(pedido.Pedido.Cliente.Cnpj));
            chave.Add("saleId", pedido.Pedido.Numero);
            chave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";
            // With no Language the appended value is null, so a null LongDescription becomes an
            // empty string, since string concatenation treats null as empty.
            obj.LongDescription += obj.Language == null ? null : RManagerLang.Bling(obj.Language, pedido.Pedido.Numero, pedido.Pedido.Situacao, pedido.Pedido.Desconto,
                 pedido.Pedido.Valorfrete, pedido.Pedido.Totalprodutos, pedido.Pedido.Totalvenda, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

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
