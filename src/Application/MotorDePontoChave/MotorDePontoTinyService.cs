/*
 * Forms the purchase entry for a Tiny order. Preencher normalizes the document, deserializes
 * DetailSale into TinyPedidoDetalheViewModels and runs the base purchase-points step. It then
 * hashes the customer's normalized CPF/CNPJ and the order id and number with the store and partner
 * data into obj.Key. Finally it appends a localized order summary, and copies key, descriptions
 * and points onto request when one is given.
 */
using LordaVio.Shared.Data.Partners.ERP.Tiny.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoTinyService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.Tiny;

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

            var dataChave = new Dictionary<string, string>(0);
            dataChave.Add("type", TipoPontucacao.Compra.ToString());
            dataChave.Add("storeId", obj.StoreId.ToString());
            dataChave.Add("document", obj.Document);
            dataChave.Add("partner", obj.Partner.ToString());

            var resulAPI = obj.DetailSale;

            // Retorno, Pedido and Cliente must all be present; a null anywhere on that path throws
            // once the key entries are read.
            var dados = JsonConvert.DeserializeObject<TinyPedidoDetalheViewModels>(resulAPI);

            PreencherPontosPorCompra(obj);

            // The customer's CpfCnpj is normalized the same way as obj.Document, so formatting
            // differences do not change the key.
            dataChave.Add("clientId", Util.ToReplaceCpfCnpj(dados.Retorno.Pedido.Cliente.CpfCnpj));
            dataChave.Add("saleId", dados.Retorno.Pedido.Id);
            dataChave.Add("saleNumber", dados.Retorno.Pedido.Numero);
            dataChave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(dataChave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            // Number and id are joined into one label; for example, Numero "105" and Id "9001"
            // give "Número: 105 - Id: 9001".
            obj.LongDescription += obj.Language == null
                ? null
                : RManagerLang.Tiny(obj.Language, "Número: " + dados.Retorno.Pedido.Numero + " - Id: " + dados.Retorno.Pedido.Id, dados.Retorno.Pedido.Situacao, dados.Retorno.Pedido.ValorDesconto, dados.Retorno.Pedido.ValorFrete, dados.Retorno.Pedido.TotalProdutos, dados.Retorno.Pedido.TotalPedido, obj.ShopForSale.ToString(), Validations.PostgreSql.MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            // The two-argument overload needs the entity to match obj, so the same values are
            // copied across.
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
