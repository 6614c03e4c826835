/*
 * Maps the lojadadosfinanceiro table holding a store's billing profile: company identity, address,
 * plan and payment choices, and subscription identifiers. Preencher copies these values from a
 * request view model and from Vindi customer, plan and subscription models. PreencherAssinatura
 * writes an object as JSON into the Assinatura text column. PreencherResultado parses another
 * instance's Assinatura text into the Assinaturas list. Assinatura and Assinaturas are kept in
 * step only through these methods.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("lojadadosfinanceiro", Schema = "public")]
    public class LojaDadosFinanceiroPostgreSql : BasePostgreSql
    {
        public LojaDadosFinanceiroPostgreSql()
        {
            // Assinaturas starts empty so it can be iterated before PreencherResultado runs.
            Assinaturas = new List<AssinaturaLojaPostgreSql>(0);
        }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("NameCompany")]
        public string NomeRazaoSocial { get; set; }

        [JsonProperty("BirthDate")]
        public DateTime? DataNascimento { get; set; }

        [JsonProperty("Document")]
        public string CpfCnpj { get; set; }

        [JsonProperty("Telephone")]
        public string Telefone { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("Address")]
        public string Logradouro { get; set; }

        [JsonProperty("Number")]
        public string Numero { get; set; }

        [JsonProperty("Complement")]
        public string Complemento { get; set; }

        [JsonProperty("City")]
        public string Cidade { get; set; }

        [JsonProperty("District")]
        public string Bairro { get; set; }

        [JsonProperty("ZipCode")]
        public string Cep { get; set; }

        [JsonProperty("State")]
        public string Uf { get; set; }

        [JsonProperty("Subscription")]
        public string Assinatura { get; set; }

        [JsonProperty("SubscriptionId")]
        public string AssinaturaId { get; set; }

        [JsonProperty("InvoiceId")]
        public string FaturaId { get; set; }

        [JsonProperty("SubscriptionStoreId")]
        public string AssinaturaLojaId { get; set; }

        [JsonProperty("PlanId")]
        public string PlanoId { get; set; }

        [JsonProperty("CouponCode")]
        public string CodigoCupom { get; set; }

        [JsonProperty("PaymentType")]
        public string TipoPagamento { get; set; }

        [JsonProperty("PaymentCycle")]
        public string CicloPagamento { get; set; }

        [JsonProperty("PlanValue")]
        public decimal PlanoValor { get; set; }

        [JsonProperty("ExpirationDate")]
        public DateTime? DataValidade { get; set; }

        [JsonProperty("AppId")]
        public SettingsEnum.App Aplicativo { get; set; }
        
        [JsonProperty("Subscriptions")]
        public IList<AssinaturaLojaPostgreSql> Assinaturas { get; set; }

        #region Methods

        /// <summary>
        /// Throws on null instead of storing an empty value, so Assinatura is overwritten only with
        /// a serialized object.
        /// </summary>
        public void PreencherAssinatura(AssinaturaLojaPostgreSql obj)
        {
            if (obj == null)
                throw new Exception("Informe as regras que deseja cadastrar.");

            Assinatura = JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Copies fields in place and returns nothing. Model, cliente, plano, assinatura and
        /// assinatura.Subscription with its Customer are dereferenced without checks, so they must
        /// not be null. Phones, address and plan items may be missing.
        /// </summary>
        public void Preencher(AssinaturaAddVindiViewModel model, AssinaturaResultadoVindiModel assinatura, CustomerClienteVindiModel cliente, PlanPlanoVindiModel plano)
        {
            MembroPaiId = model.StoreId;
            Aplicativo = model.AppId;
            ResponsavelCadastro = model.AccountManager;
            TipoPagamento = model.PaymentMethodCode;
            NomeRazaoSocial = cliente.Name;
            CpfCnpj = cliente.RegistryCode;
            Email = cliente.Email;
            // Only the first phone is kept. With an empty or null phone list, Telefone becomes
            // null.
            Telefone = cliente.Phones?.FirstOrDefault()?.Number;
            Logradouro = cliente.Address?.Street;
            Numero = cliente.Address?.Number;
            Complemento = cliente.Address?.AdditionalDetails;
            Cidade = cliente.Address?.City;
            Bairro = cliente.Address?.Neighborhood;
            Cep = cliente.Address?.Zipcode;
            Uf = cliente.Address?.State;
            PlanoId = plano.Code;
            // Adds the price of every plan item, counting a missing product, pricing schema or
            // price as zero. For items priced 49.90 and 10.00 the result is 59.90. A null
            // PlanItems gives zero.
            PlanoValor = plano.PlanItems?.Sum(x => x.Product?.PricingSchema?.Price ?? decimal.Zero) ?? decimal.Zero;
            // The Vindi ids are stored as text, and the customer id goes into AssinaturaLojaId.
            AssinaturaId = assinatura.Subscription.Id.ToString();
            AssinaturaLojaId = assinatura.Subscription.Customer.Id.ToString();
        }

        /// <summary>
        /// Reads from the argument, not from this instance, and assigns Assinaturas here. A null
        /// argument leaves Assinaturas unchanged.
        /// </summary>
        public void PreencherResultado(LojaDadosFinanceiroPostgreSql obj)
        {
            if (obj == null)
                return;

            // Null, empty or blank text is replaced on the argument itself with the JSON of an
            // empty list. The parse below then yields an empty list rather than failing or giving
            // null, and the passed object's Assinatura changes as a side effect.
            if (string.IsNullOrWhiteSpace(obj.Assinatura))
                obj.Assinatura = JsonConvert.SerializeObject(new List<AssinaturaLojaPostgreSql>(0));

            Assinaturas = JsonConvert.DeserializeObject<IList<AssinaturaLojaPostgreSql>>(obj.Assinatura);
        }

        #endregion
    }
}
