/*
 * Produces the purchase entry for a Loja Integrada order. Preencher normalizes the document,
 * deserializes DetailSale into ObjectPedidoModels and runs the base purchase-points step. It then
 * hashes the customer id and order number with the store and partner data into obj.Key. Finally it
 * appends a localized summary of the order values, and copies key, descriptions and points onto
 * request when one is passed.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoLojaIntegradaService : BaseMotorDePontoService, IMotorDePontoChaveService
    {
        public Parceiros Parceiro => Parceiros.LojaIntegrada;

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

            var resulAPI = obj.DetailSale;

            var dados = JsonConvert.DeserializeObject<ObjectPedidoModels>(resulAPI);

            PreencherPontosPorCompra(obj);

            // Cliente holds a resource path, and removing "/api/v1/cliente/" leaves the bare id;
            // for example, "/api/v1/cliente/42" becomes "42". A null Cliente makes Replace throw.
            dataChave.Add("clientId", dados.Cliente.Replace("/api/v1/cliente/", ""));
            dataChave.Add("saleId", dados.Numero.ToString());
            dataChave.Add("shopForSale", obj.ShopForSale.ToString());

            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(dataChave));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            // Situacao must be non-null whenever Language is set, because its Nome is read; the
            // discount, shipping, subtotal and total values are passed as received.
            obj.LongDescription += obj.Language == null
                ? null
                : RManagerLang.LI(obj.Language, dados.Numero.ToString(), dados.Situacao.Nome, dados.ValorDesconto, dados.ValorEnvio, dados.ValorSubtotal, dados.ValorTotal, obj.ShopForSale.ToString(), Validations.PostgreSql.MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings));

            // The entity gets the same values just written to obj, so both carry one key.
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
