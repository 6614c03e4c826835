/*
 * Request and filter object for point-scoring operations, built on BasePostgreSql, which supplies
 * Ativo and Limit. Properties have Portuguese names but English JSON names. The constructor sets
 * defaults, which Newtonsoft keeps for any property missing from the incoming JSON. Properties
 * that carry both JsonIgnore and JsonProperty are ignored by the serializer, so only code can fill
 * them. PreencherLimit caps the page size copied from another filter.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using Newtonsoft.Json;
using System;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Filtros
{
    public class MotorDePontoFiltro : BasePostgreSql
    {
        /// <summary>
        /// Defaults: Brazilian real currency, active, approved, member validation and return off,
        /// every date filter off with no dates, and the scoring type set to VENDA.
        /// </summary>
        public MotorDePontoFiltro()
        {
            TipoMoeda = TipoMoeda.BRL;
            Ativo = true;
            Aprovado = true;
            ValidarMembro = false;
            ComRetorno = false;
            FiltrarPorDataPedido = false;
            FiltrarPorDataCadastro = false;
            FiltrarDia = false;
            FiltrarPeriodo = false;
            DataInicial = null;
            DataFinal = null;
            FiltrarPorDataCadastro = false;
            Tipo = TipoPontucacao.VENDA;
        }
              
        /// <summary>
        /// JSON "StoreId" binds to MembroPaiId, so clients send the parent member under that name.
        /// </summary>
        [JsonProperty("StoreId")] public Guid MembroPaiId { get; set; }
        [JsonProperty("Document")] public string Documento { get; set; }
        /// <summary>
        /// JsonIgnore overrides the JsonProperty on the next line, so Email is never read from or
        /// written to JSON.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("Email")] public string Email { get; set; }
        /// <summary>
        /// Both dates default to null. How they are applied depends on the FiltrarPorDataPedido,
        /// FiltrarDia, FiltrarPeriodo and FiltrarPorDataCadastro flags that follow.
        /// </summary>
        [JsonProperty("InitialDate")] public DateTime? DataInicial { get; set; }
        [JsonProperty("FinalDate")] public DateTime? DataFinal { get; set; }
        [JsonProperty("FilterByOrderDate")] public bool FiltrarPorDataPedido { get; set; }
        [JsonProperty("FilterByDay")] public bool FiltrarDia { get; set; }
        [JsonProperty("FilterByPeriod")] public bool FiltrarPeriodo { get; set; }
        [JsonProperty("FilterByRegistrationDate")] public bool FiltrarPorDataCadastro { get; set; }
        [JsonProperty("AwardId")] public Guid? PremioId { get; set; }
        [JsonProperty("Points")] public decimal Pontos { get; set; }
        [JsonProperty("AmountConvertedIntoReais")] public decimal ValorConvertidoEmReais { get; set; }
        [JsonProperty("RealValue")] public decimal ValorReais { get; set; }
        [JsonProperty("Key")] public string Chave { get; set; }
        [JsonProperty("Status")] public StatusPontuacao Status { get; set; }
        [JsonProperty("Type")] public TipoPontucacao Tipo { get; set; }
        [JsonProperty("Partner")] public Parceiros Parceiro { get; set; }
        /// <summary>
        /// The initializer and the constructor both set BRL, so a request that omits CurrencyType
        /// gets Brazilian reals.
        /// </summary>
        [JsonProperty("CurrencyType")] public TipoMoeda TipoMoeda { get; set; } = TipoMoeda.BRL;
        [JsonProperty("ShopForSale")] public LocalVenda LocalVenda { get; set; }
        [JsonProperty("ShortDescription")] public string DescricaoCurta { get; set; }
        [JsonProperty("ShortDescriptionUsa")] public string DescricaoCurtaUsa { get; set; }
        [JsonProperty("LongDescription")] public string DescricaoLonga { get; set; }
        [JsonProperty("LongDescriptionUsa")] public string DescricaoLongaUsa { get; set; }
        [JsonProperty("DetailSale")] public string DetalheVenda { get; set; }
        [JsonIgnore]
        [JsonProperty("Birthday")] public DateTime? DataAniversario { get; set; }
        [JsonIgnore]
        [JsonProperty("ValidMember")] public bool ValidarMembro { get; set; }
        [JsonIgnore()]
        [JsonProperty("WithReturn")] public bool ComRetorno { get; set; }
        [JsonIgnore()]
        [JsonProperty("PointsName")] public string NomePontos { get; set; }
        [JsonIgnore()]
        [JsonProperty("Coupon")] public string Cupom { get; set; }
        [JsonIgnore()]
        [JsonProperty("GamificationId")] public string GameId { get; set; }
        [JsonIgnore()]
        [JsonProperty("GivenIndication")] public string DadoIndicacao { get; set; }
        [JsonIgnore()]
        [JsonProperty("AnswerId")] public string RespostaId { get; set; }
        [JsonIgnore()]
        [JsonProperty("OrderId")] public string PedidoId { get; set; }        
        /// <summary>
        /// Starts as true, so a request without "Approved" is treated as approved.
        /// </summary>
        [JsonProperty("Approved")] public bool Aprovado { get; set; } = true;
        [JsonProperty("OrderDate")] public DateTime? DataPedido { get; set; }
        [JsonIgnore()]
        [JsonProperty("Settings")] public ConfiguracoesParaPontuarPorCompraPostgreSql Configuracao { get; set; }
        [JsonIgnore()]
        [JsonProperty("Integrations")] public IntegracaoPostgreSql Integracao { get; set; }

        /// <summary>
        /// Reads the limit from the given filter, which may be this same instance. A value of 0 or
        /// above 100 becomes 100, so 0 gives 100, 250 gives 100 and 30 stays 30. A negative value
        /// is neither 0 nor above 100, so it is copied as is.
        /// </summary>
        public void PreencherLimit(MotorDePontoFiltro obj)
        {
            Limit = obj.Limit == 0 || obj.Limit > 100 ? 100 : obj.Limit;
        }
    }
}
