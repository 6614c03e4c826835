/*
 * Stores a store's integration settings with a partner group, mapped to public.integracao. The
 * settings cover credentials, domain, import options, scoring settings and sales statistics.
 * PreencherCamposBasicos copies the editable subset from an IntegracaoViewModel and marks the
 * record active. The JsonIgnore flags and Query are kept only in memory.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    [Table("integracao", Schema = "public")]
    public class IntegracaoPostgreSql : BasePostgreSql
    {
        /// <summary>
        /// The credential fields are exposed in JSON under SecurityKey, ApiKey, User and Password.
        /// PreencherCamposBasicos never sets them, so they keep whatever value they already hold.
        /// </summary>
        [JsonProperty("SecurityKey")]
        public string ChaveSeguranca { get; set; }

        [JsonProperty("RegistrationLink")]
        public string LinkCadastro { get; set; }

        [JsonProperty("GroupPartnerId")]
        public Guid GrupoParceiroId { get; set; }

        [JsonProperty("ApiKey")]
        public string ApiKey { get; set; }

        [JsonProperty("User")]
        public string Usuario { get; set; }

        [JsonProperty("Password")]
        public string Senha { get; set; }

        [JsonProperty("Domain")]
        public string Dominio { get; set; }

        [JsonProperty("SubdomainPartner")]
        public string SubdominioParceiro { get; set; }

        [JsonProperty("Production")]
        public bool Producao { get; set; }

        [JsonProperty("DateStartSale")]
        public DateTime? DataInicioVenda { get; set; }

        [JsonProperty("RegisterCatalog")]
        public bool CadastrarCatalogo { get; set; }

        [JsonProperty("ManualRescue")]
        public bool ResgateManual { get; set; }

        /// <summary>
        /// Nullable, but it starts as false rather than null on a new instance.
        /// </summary>
        [JsonProperty("Cumulative")]
        public bool? Acumulativo { get; set; } = false;

        [JsonProperty("ProductsToRegister")]
        public string ProdutoACadastrar { get; set; }

        [JsonProperty("Gift")]
        public bool Presente { get; set; }

        [JsonProperty("XmlProduct")]
        public string XmlProduto { get; set; }

        [JsonProperty("Percent")]
        public int Percentual { get; set; }

        [JsonProperty("StatusGeneratePoints")]
        public string StatusGerarPontos { get; set; }

        [JsonProperty("SituationGeneratePoints")]
        public string SituacaoGerarPontos { get; set; }

        [JsonProperty("PunctuateType")]
        public string PontuarTipo { get; set; }

        [JsonProperty("AuthSso")]
        public bool AutenticacaoUnica { get; set; }

        [JsonProperty("Sales")]
        public bool Vendas { get; set; }

        [JsonProperty("ImportFromApi")]
        public bool ImportarDaApi { get; set; }

        [JsonProperty("Customers")]
        public bool Clientes { get; set; }

        /// <summary>
        /// These statistics are read or written elsewhere. PreencherCamposBasicos copies
        /// TicketMedio and the two product values but not TotalCliente or
        /// MediaOuValorACalcularPontos.
        /// </summary>
        [JsonProperty("TotalCustomer")]
        public long TotalCliente { get; set; }

        [JsonProperty("AverageTicket")]
        public decimal TicketMedio { get; set; }

        [JsonProperty("ValueProductMoreSold")]
        public decimal ValorProdutoMaisVendido { get; set; }

        [JsonProperty("ValueProductLessSold")]
        public decimal ValorProdutoMenosVendido { get; set; }

        [JsonProperty("MediaOrValueCalculatePoints")]
        public decimal MediaOuValorACalcularPontos { get; set; }

        [JsonProperty("RegisterCouponsDiscountCatalog")]
        public bool CadastrarCuponsDescontoCatalogo { get; set; }

        [JsonProperty("RegisterRealCouponsCatalog")]
        public bool CadastrarCuponsReaisCatalogo { get; set; }

        [JsonProperty("StoreId")]
        public Guid MembroPaiId { get; set; }

        [JsonProperty("ImportationType")]
        public string TipoImportacao { get; set; }

        [JsonProperty("Language")]
        public string Linguagem { get; set; }

        [JsonProperty("TimeToScore")]
        public int TempoParaPontuar { get; set; }

        /// <summary>
        /// From here to Query, JsonIgnore leaves these members out of serialized and deserialized
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public bool Nivel { get; set; }

        [JsonIgnore]
        public bool Indicacao { get; set; }

        [JsonIgnore]
        public bool Aniversario { get; set; }

        [JsonIgnore]
        public bool BemVindo { get; set; }

        [JsonIgnore]
        public bool SaldoDePonto { get; set; }

        [JsonIgnore]
        public bool Pedido { get; set; }

        [JsonIgnore]
        public string Query { get; set; }

        /// <summary>
        /// Overwrites the listed settings with the view model's values. Any property not assigned
        /// here keeps its prior value, including the credentials, SubdominioParceiro,
        /// DataInicioVenda, Acumulativo, Presente, XmlProduto, both status/situation fields and the
        /// JsonIgnore flags, so an existing record can be refreshed without clearing them.
        /// </summary>
        public void PreencherCamposBasicos(IntegracaoViewModel obj)
        {
            Dominio = obj.Domain;
            CadastrarCuponsDescontoCatalogo = obj.RegisterCouponsDiscountCatalog;
            CadastrarCuponsReaisCatalogo = obj.RegisterRealCouponsCatalog;
            // Every call re-activates the record, whatever Ativo held before.
            Ativo = true;
            GrupoParceiroId = obj.GroupPartnerId;
            MembroPaiId = obj.StoreId;
            Linguagem = obj.Language;
            TempoParaPontuar = obj.TimeToScore;
            Percentual = obj.Percent;
            Clientes = obj.Customers;
            Vendas = obj.Sales;
            Producao = obj.Production;
            // ResponsavelCadastro is inherited from BasePostgreSql and is filled from the view
            // model's AccountManager.
            ResponsavelCadastro = obj.AccountManager;
            LinkCadastro = obj.RegistrationLink;
            // Blank or whitespace input is stored as null; otherwise the value passes through
            // Util.ToLowerCase.
            PontuarTipo = string.IsNullOrWhiteSpace(obj.PunctuateType) ? null : Util.ToLowerCase(obj.PunctuateType);
            ProdutoACadastrar = obj.ProductsToRegister;
            TicketMedio = obj.AverageTicket;
            ValorProdutoMaisVendido = obj.ValueProductMoreSold;
            ValorProdutoMenosVendido = obj.ValueProductLessSold;
            AutenticacaoUnica = obj.AuthSso;
            Vendas = obj.Sales;
            CadastrarCatalogo = obj.RegisterCatalog;
            ProdutoACadastrar = obj.ProductsToRegister;
            ImportarDaApi = obj.ImportFromApi;
            TipoImportacao = obj.ImportationType;
            ResgateManual = obj.ManualRescue;
        }
    }
}
