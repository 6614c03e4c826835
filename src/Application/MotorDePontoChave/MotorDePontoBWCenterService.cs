/*
 * Builds the identity key and descriptions for a BW Center purchase that earns points. Both
 * PreencherChave overloads run the same private Preencher. Preencher normalizes the document,
 * deserializes the order JSON in DetailSale and calls the base PreencherPontosPorCompra. It then
 * hashes a fixed set of fields into obj.Key and appends an order summary to LongDescription. When
 * a request entity is given, the results are also copied onto it.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoBWCenterService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.BwCenter;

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

            // Keys are added in a fixed order, and Newtonsoft writes a Dictionary in enumeration
            // order, so the MD5 depends on names, order and values. Renaming, reordering or adding
            // an entry yields keys unlike those made before, and adding a name twice throws.
            var chave = new Dictionary<string, string>(capacity: 0);
            chave.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            chave.Add("storeId", obj.StoreId.ToString());
            chave.Add("document", obj.Document);
            chave.Add("partner", obj.Partner.ToString());

            // If the JSON is the literal null, pedido is null and the reads of IdCliente and Id
            // below throw.
            var pedido = JsonConvert.DeserializeObject<RegistroPedidoBWCenterModels>(obj.DetailSale);

            PreencherPontosPorCompra(obj);

            chave.Add("clientId", pedido.IdCliente.ToString());
            chave.Add("saleId", pedido.Id.ToString());
            chave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(chave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";
            // Unlike the other partners, this summary is appended even when Language is null; only
            // the rule text is null then, so "Regra: " ends empty. A null LongDescription is
            // treated as empty by +=.
            obj.LongDescription += BwCenter(pedido.Id.ToString(), pedido.Status?.Descricao, pedido.VlrTotalDescontos,
                pedido.VlrTotalPedido, pedido.Frete, obj.ShopForSale.ToString(), obj.Language == null ? null : MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.Pontos = obj.Points;
            }
        }
        /// <summary>
        /// Decimal values are formatted with the current culture, so 10.5 prints as 10,5 under
        /// pt-BR; &amp;#10; is the numeric character reference for a line feed.
        /// </summary>
        private static string BwCenter(string pedido, string status, decimal desconto, decimal valorPedido, decimal frete, string local, string regra)
        {
            return $"&#10;Acumulo de pontos referente ao pedido :{pedido}&#10;Status do pedido: {status}&#10;&#10;Desconto: {desconto}&#10;Valor do pedido: {valorPedido}&#10;Valor do frete: {frete}&#10;O cálculo para gerar a pontuação é feito da seguinte forma: (Frete - VlrTotalPedido), nesta subtração também já está sendo descontado o valor de frete.&#10;Realizado pelo local: {local}&#10;Regra: {regra}";
        }
    }
}
