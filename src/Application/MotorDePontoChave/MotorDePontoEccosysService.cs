/*
 * Fills the key and descriptions for an Eccosys order. Preencher normalizes the document,
 * deserializes DetailSale and calls PreencherPontosPorCompra with no payment-type step. It then
 * hashes seven fields into obj.Key and appends a localized summary when a Language is present. The
 * optional request entity receives the key, descriptions and points.
 */
using LordaVio.Shared.Data.Partners.ERP.Eccosys.Models;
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
    public class MotorDePontoEccosysService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.Eccosys;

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

            // The order is deserialized before the points step, but only its fields feed the key
            // and summary; PreencherPontosPorCompra receives obj alone.
            var pedido = JsonConvert.DeserializeObject<OrderEccosysViewModels>(obj.DetailSale);
            PreencherPontosPorCompra(obj);

            // IdContato is added as-is, without the ToReplaceCpfCnpj step used for the Bling
            // client field; a null value serializes as JSON null and still yields a key.
            chave.Add("clientId", pedido.IdContato);
            chave.Add("saleId", pedido.Id.ToString());
            chave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";
            // The summary labels the order as "Id: " plus its id and uses SituacaoDescricao and
            // TotalVenda; nothing is appended when Language is null.
            obj.LongDescription += obj.Language == null ? null : RManagerLang.Eccosys(obj.Language, $"Id: {pedido.Id}", pedido.SituacaoDescricao, pedido.Desconto,
                pedido.Frete, pedido.TotalVenda, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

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
