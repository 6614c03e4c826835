/*
 * Builds the deduplication key and the descriptions for a Vhsys counter sale before its points are
 * recorded. Both PreencherChave overloads delegate to Preencher. Preencher normalizes the
 * document, deserializes DetailSale into DataVendaBalcaoModels and calls the inherited
 * PreencherPontosPorCompra. It hashes identifying fields into obj.Key and appends localized order
 * values to LongDescription. Unlike the Tray services, it does not infer a payment type.
 */
using Confluent.Kafka;
using MongoDB.Bson;
using Newtonsoft.Json;
using RabbitMQ.Client;
using System.Collections.Generic;
using System.Net.Http;
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Entities;
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoVhsysService : BaseMotorDePontoService, Interfaces.Application.IMotorDePontoChaveService
    {
        #region [PROPERTYS REQUIRED]

        /// <summary>
        /// Fixed partner value for this implementation.
        /// </summary>
        public Parceiros Parceiro { get { return Parceiros.Vhsys; } }

        #endregion

        #region [METHODS INTERFACE REQUIRED]

        public void PreencherChave(ViewModels.MotorDePontoViewModel obj)
        {
            Preencher(obj);
        }

        /// <summary>
        /// Does the same as the single-argument overload, and also copies the results onto request.
        /// </summary>
        public void PreencherChave(ViewModels.MotorDePontoViewModel obj, MotorDePontoPostgreSql request)
        {
            Preencher(obj, request);
        }

        private void Preencher(ViewModels.MotorDePontoViewModel obj, MotorDePontoPostgreSql request = null)
        {
            // Written back to obj so the key and later steps share the normalized document.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            // obj.Key is the MD5 of this dictionary's JSON text, so any change to entry names or
            // order changes the key.
            var replace = new Dictionary<string, string>(0);
            replace.Add("type", TipoPontucacao.Venda.ToString());
            replace.Add("storeId", obj.StoreId.ToString());
            replace.Add("document", obj.Document);
            replace.Add("partner", obj.Partner.ToString());

            var vhsysPedido = JsonConvert.DeserializeObject<DataVendaBalcaoModels>(obj.DetailSale);

            // PaymentType is not set for this partner, so whatever the caller supplied is what
            // this call sees.
            PreencherPontosPorCompra(obj);

            // The client id goes through the same normalization as the document before it is
            // hashed.
            replace.Add("clientId", Util.ToReplaceCpfCnpj(vhsysPedido.IdCliente.ToString()));
            replace.Add("saleId", vhsysPedido.IdPedido.ToString());

            replace.Add("shopForSale", obj.ShopForSale.ToString());
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(replace));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            #region [SERIALIZE INTO DESCRIPTION KEY]

            // With a null Language nothing is appended, except that a null LongDescription becomes
            // "".
            obj.LongDescription = $"{obj.LongDescription}{(obj.Language == null ? null : RManagerLang.Vhsys(obj.Language, vhsysPedido.IdPedido.ToString(), vhsysPedido.StatusPedido, vhsysPedido.DescontoPedido, "0", vhsysPedido.ValorTotalProdutos, vhsysPedido.ValorTotalNota, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings)))}";

            #endregion

            #region [REQUEST]

            // Without a request only obj is updated.
            if (request != null)
            {
                request.Chave = obj.Key;
                request.DescricaoCurta = obj.ShortDescription;
                request.DescricaoLonga = obj.LongDescription;
                request.Pontos = obj.Points;
            }

            #endregion
        }

        #endregion
    }
}
