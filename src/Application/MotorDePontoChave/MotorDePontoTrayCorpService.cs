/*
 * Builds the deduplication key and the descriptions for a TrayCorp sale before its points are
 * recorded. Both PreencherChave overloads go through Preencher. Preencher normalizes the document,
 * reads the order JSON held in DetailSale and picks a payment type. It then calls the inherited
 * PreencherPontosPorCompra, hashes a fixed set of identifying fields into obj.Key and appends
 * localized order details to LongDescription. When a MotorDePontoPostgreSql request is supplied,
 * the computed values are then copied onto it.
 */
using Confluent.Kafka;
using MongoDB.Bson;
using Newtonsoft.Json;
using RabbitMQ.Client;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Entities;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Application.MotorDePontoChave
{
    public class MotorDePontoTrayCorpService : BaseMotorDePontoService, Interfaces.Application.IMotorDePontoChaveService
    {
        #region [PROPERTYS REQUIRED]

        /// <summary>
        /// Fixed partner value for this implementation; the Tray and Vhsys services return their
        /// own constants.
        /// </summary>
        public Parceiros Parceiro { get { return Parceiros.TrayCorp; } }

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
            // The result is written back to obj, so the key and every later step use the
            // normalized form.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            // obj.Key is the MD5 of this dictionary's JSON text, so adding, renaming or reordering
            // entries gives a different key for the same sale.
            var replace = new Dictionary<string, string>(0);
            replace.Add("type", TipoPontucacao.Venda.ToString());
            replace.Add("storeId", obj.StoreId.ToString());
            replace.Add("document", obj.Document);
            replace.Add("partner", obj.Partner.ToString());

            var traycorpOrders = JsonConvert.DeserializeObject<OrdersModels>(obj.DetailSale);

            // Boleto takes priority over a credit card when both appear in Pagamento. With a null
            // Pagamento, or no match, PaymentType keeps its incoming value.
            if (traycorpOrders.Pagamento != null && traycorpOrders.Pagamento.Any(x => x.Boleto != null))
                obj.PaymentType = TipoPontuacaoExtra.Boleto;
            else if (traycorpOrders.Pagamento != null && traycorpOrders.Pagamento.Any(x => x.CartaoCredito != null && x.CartaoCredito.Any()))
                obj.PaymentType = TipoPontuacaoExtra.CartaoCredito;

            // Runs after the payment branch, so obj.PaymentType already reflects this order when
            // it is called.
            PreencherPontosPorCompra(obj);

            replace.Add("clientId", traycorpOrders.Usuario.UsuarioId.ToString());
            replace.Add("saleId", traycorpOrders.PedidoId.ToString());

            replace.Add("shopForSale", obj.ShopForSale.ToString());
            obj.Key = Util.GetMd5Hash(JsonConvert.SerializeObject(replace));

            obj.ShortDescription = !string.IsNullOrWhiteSpace(obj.ShortDescription) ? obj.ShortDescription : "Compra";

            #region [SERIALIZE INTO DESCRIPTION KEY]

            // With a null Language the interpolation appends an empty string, so the text is
            // unchanged, though a null LongDescription becomes "".
            obj.LongDescription = $"{obj.LongDescription}{(obj.Language == null ? null : RManagerLang.TrayCorp(obj.Language, traycorpOrders.PedidoId.ToString(), traycorpOrders.SituacaoPedidoId.ToString(), traycorpOrders.ValorDesconto, traycorpOrders.ValorFrete, traycorpOrders.ValorTotalPedido, obj.ShopForSale.ToString(), MotorDePontoPostgreSqlValidation.Regra(obj.Language, obj.Settings)))}";

            #endregion

            #region [REQUEST]

            // Without a request only obj is updated. The Points copied here are the value left
            // after PreencherPontosPorCompra has run.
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
