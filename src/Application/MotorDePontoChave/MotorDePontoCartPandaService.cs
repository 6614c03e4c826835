/*
 * Prepares a CartPanda purchase for the points engine. Preencher normalizes the buyer document and
 * parses the order JSON in DetailSale. It sets the value to score, lets the base class fill the
 * points, and hashes a dictionary of identifying fields with MD5 into Key. It then sets the short
 * description and appends a long one built from order fields. Both public overloads share
 * Preencher; the two-argument one also copies the results onto a stored record.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.CartPanda.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoCartPandaService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public SettingsEnum.Parceiros Parceiro => SettingsEnum.Parceiros.CartPanda;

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
            obj.Document = obj.Document.ToReplaceCpfCnpj();
            // The dictionary is serialized to JSON and hashed, so changing any entry name or value
            // changes the Key produced for the same order.
            var dictionary = new Dictionary<string, string>(0);
            dictionary.Add("type", SettingsEnum.TipoPontucacao.Compra.ToString());
            dictionary.Add("storeId", obj.StoreId.ToString());
            dictionary.Add("document", obj.Document);
            dictionary.Add("partner", obj.Partner.ToString());

            var pedido = JsonConvert.DeserializeObject<OrderPedidoModels>(obj.DetailSale);
            // RealValue is set from the parsed order just before PreencherPontosPorCompra fills
            // the points.
            obj.RealValue = ValorASerPontuado(pedido);
            PreencherPontosPorCompra(obj);
            // The CartPanda customer id passes through ToReplaceCpfCnpj, as the document does.
            dictionary.Add("clientId", pedido.Customer.Id.ToReplaceCpfCnpj());
            dictionary.Add("saleId", pedido.Id);
            dictionary.Add("shopForSale", obj.ShopForSale.ToString());
            obj.Key = JsonConvert.SerializeObject(dictionary).GetMd5Hash();

            // A short description already given is kept, and only a blank one gets the localized
            // purchase label. The long description is appended to, never replaced.
            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : _localizers["lbcompra"];
            obj.LongDescription += _localizers["msxgli"]
                .ToConcat(pedido.Id, pedido.FulfillmentStatus, pedido.TotalDiscounts, pedido.TotalTax, pedido.SubtotalPrice, pedido.TotalPrice, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(_language, obj.Settings));

            // The one-argument overload passes no record, so only the view model is updated.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.ValorReais = obj.RealValue;
                request.Pontos = obj.Points;
            }
        }

        /// <summary>
        /// The score is total price minus tax, floored at zero. A total of 150 with tax of 10 gives
        /// 140, and tax above the total gives 0.
        /// </summary>
        private static decimal ValorASerPontuado(OrderPedidoModels pedido)
        {
            var valor = (pedido.TotalPrice.ToDecimal() - pedido.TotalTax.ToDecimal());
            if (valor <= default(decimal)) valor = 0;

            return valor;
        }
    }
}
