/*
 * Holds many lookup lists, each a collection of entries with an id, a description and an active
 * flag, in one object that Newtonsoft.Json reads and writes under English key names. The
 * constructor gives every collection an empty list, so a deserialized payload that omits a key
 * still yields an empty list rather than null. Each element type derives from BaseEnumsSqlServer,
 * whose constructor sets Ativo to true, so entries missing the Active key come out active. The
 * JsonProperty strings, not the C# property names, decide the keys that are read and written, so
 * renaming a property leaves the JSON unchanged.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    /// <summary>
    /// Plain container with no behavior of its own; all its logic lies in the constructor defaults
    /// and the JsonProperty key mapping.
    /// </summary>
    public class EnumsSqlServer
    {
        /// <summary>
        /// Initializing here matters for Newtonsoft.Json, which by default reuses an existing
        /// collection and adds the parsed items to it. A key present with an explicit null still
        /// replaces the list with null, so readers cannot assume non-null after deserialization.
        /// </summary>
        public EnumsSqlServer()
        {
            // The order of this block does not follow the property order below. A new lookup needs
            // both its property and a line here, or its collection starts as null.
            Aplicativos = new List<AplicativosSqlServer>();
            TipoMoeda = new List<TipoMoedaSqlServer>();
            LocalVenda = new List<LocalVendaSqlServer>();
            Parceiros = new List<ParceirosSqlServer>();
            TipoPontucacao = new List<TipoPontucacaoSqlServer>();
            Analytics = new List<AnalyticsSqlServer>();
            TipoPontuacaoExtra = new List<TipoPontuacaoExtraSqlServer>();
            TipoGamificacao = new List<TipoGamificacaoSqlServer>();
            TipoTrack = new List<TipoTrackSqlServer>();
            Perfil = new List<PerfilSqlServer>();
            AfiliadoStatusVenda = new List<AfiliadoStatusVendaSqlServer>();
            TipoVisita = new List<TipoVisitaSqlServer>();
            TipoVisita = new List<TipoVisitaSqlServer>();
            PlanoEscolhido = new List<PlanoEscolhidoSqlServer>();
            StatusCashBack = new List<StatusCashBackSqlServer>();
            StatusPontuacao = new List<StatusPontuacaoSqlServer>();
            Sexo = new List<SexoSqlServer>();
            ServicoParceiro = new List<ServicoParceiroSqlServer>();
            OperadoraRecarga = new List<OperadoraRecargaSqlServer>();
            FormaDePagamento = new List<FormaDePagamentoSqlServer>();
            ParceiroStatusTransacao = new List<ParceiroStatusTransacaoSqlServer>();
            StatusPedidoXtech = new List<StatusPedidoXtechSqlServer>();
            StatusPedidoXtechOriginal = new List<StatusPedidoXtechOriginalSqlServer>();
            TipoRelatorio = new List<TipoRelatorioSqlServer>();
            Segmento = new List<SegmentoResultSqlServer>();
            TipoEnvioSms = new List<TipoEnvioSmsSqlServer>();
            TipoIndicacao = new List<TipoIndicacaoSqlServer>();
            TipoCupom = new List<TipoCupomSqlServer>();
            StatusWooCommerce = new List<StatusWooCommerceSqlServer>();
            StatusJetNeo = new List<StatusJetNeoSqlServer>();
            StatusMagento = new List<StatusMagentoSqlServer>();
            SituacaoPedidoLojaIntegrada = new List<SituacaoPedidoLojaIntegradaSqlServer>();
            StatusPedidoWBuy = new List<StatusPedidoWBuySqlServer>();
            StatusEccosys = new List<StatusEccosysSqlServer>();
            MoipPayments = new List<MoipPaymentsSqlServer>();
            TipoEmail = new List<TipoEmailSqlServer>();
            MembroFiliais = new List<MembroFiliaisSqlServer>();
            NpsPerguntaTipo = new List<NpsPerguntaTipoSqlServer>();
            PremioCategoria = new List<PremioCategoriaSqlServer>();
            MembroNosEncontrou = new List<MembroNosEncontrouSqlServer>();
            StatusBetalabs = new List<StatusBetalabsSqlServer>();
            StatusTiny = new List<StatusTinySqlServer>();
            StatusShopify = new List<StatusShopifySqlServer>();
            StatusDooca = new List<StatusDoocaSqlServer>();
            Plans = new List<PlanSqlServer>();
            Vtex = new List<VtexSqlServer>();
            StatusIrroba = new List<StatusPedidoIrrobaSqlServer>();
            StatusNuvem = new List<StatusPedidoNuvemSqlServer>();
        }

        /// <summary>
        /// Key and property name coincide here, but for most other lists the JSON key is an English
        /// form that differs from the C# name.
        /// </summary>
        [JsonProperty("Vtex")]
        public ICollection<VtexSqlServer> Vtex { get; set; }

        [JsonProperty("Plans")]
        public ICollection<PlanSqlServer> Plans { get; set; }

        /// <summary>
        /// Aplicativos is read and written under "Applications", so JSON consumers never see the
        /// property's own name.
        /// </summary>
        [JsonProperty("Applications")]
        public ICollection<AplicativosSqlServer> Aplicativos { get; set; }

        [JsonProperty("CurrencyType")]
        public ICollection<TipoMoedaSqlServer> TipoMoeda { get; set; }

        [JsonProperty("LocationSale")]
        public ICollection<LocalVendaSqlServer> LocalVenda { get; set; }

        [JsonProperty("Partners")]
        public ICollection<ParceirosSqlServer> Parceiros { get; set; }

        /// <summary>
        /// TipoPontucacao maps to "ScoreType" and TipoPontuacaoExtra to "ExtraScoreType". Keys must
        /// stay distinct, since two properties sharing a key make Newtonsoft.Json fail when it
        /// builds the contract for this type.
        /// </summary>
        [JsonProperty("ScoreType")]
        public ICollection<TipoPontucacaoSqlServer> TipoPontucacao { get; set; }

        [JsonProperty("Analytics")]
        public ICollection<AnalyticsSqlServer> Analytics { get; set; }

        [JsonProperty("ExtraScoreType")]
        public ICollection<TipoPontuacaoExtraSqlServer> TipoPontuacaoExtra { get; set; }

        [JsonProperty("GamificationType")]
        public ICollection<TipoGamificacaoSqlServer> TipoGamificacao { get; set; }

        [JsonProperty("TypeTrack")]
        public ICollection<TipoTrackSqlServer> TipoTrack { get; set; }

        [JsonProperty("Profile")]
        public ICollection<PerfilSqlServer> Perfil { get; set; }

        [JsonProperty("AffiliateStatusSale")]
        public ICollection<AfiliadoStatusVendaSqlServer> AfiliadoStatusVenda { get; set; }

        [JsonProperty("TypeVisit")]
        public ICollection<TipoVisitaSqlServer> TipoVisita { get; set; }

        [JsonProperty("ChosenPlan")]
        public ICollection<PlanoEscolhidoSqlServer> PlanoEscolhido { get; set; }

        [JsonProperty("StatusCashBack")]
        public ICollection<StatusCashBackSqlServer> StatusCashBack { get; set; }

        [JsonProperty("StatusScore")]
        public ICollection<StatusPontuacaoSqlServer> StatusPontuacao { get; set; }

        [JsonProperty("Sex")]
        public ICollection<SexoSqlServer> Sexo { get; set; }

        [JsonProperty("PartnerService")]
        public ICollection<ServicoParceiroSqlServer> ServicoParceiro { get; set; }

        [JsonProperty("RechargeOperator")]
        public ICollection<OperadoraRecargaSqlServer> OperadoraRecarga { get; set; }

        [JsonProperty("FormOfPayment")]
        public ICollection<FormaDePagamentoSqlServer> FormaDePagamento { get; set; }

        [JsonProperty("PartnerStatusTransaction")]
        public ICollection<ParceiroStatusTransacaoSqlServer> ParceiroStatusTransacao { get; set; }

        /// <summary>
        /// StatusPedidoXtech and StatusPedidoXtechOriginal are separate lists under
        /// "XtechOrderStatus" and "OriginalXtechOrderStatus". Their element types have the same
        /// shape, so in JSON only the key tells them apart.
        /// </summary>
        [JsonProperty("XtechOrderStatus")]
        public ICollection<StatusPedidoXtechSqlServer> StatusPedidoXtech { get; set; }

        [JsonProperty("OriginalXtechOrderStatus")]
        public ICollection<StatusPedidoXtechOriginalSqlServer> StatusPedidoXtechOriginal { get; set; }

        [JsonProperty("ReportType")]
        public ICollection<TipoRelatorioSqlServer> TipoRelatorio { get; set; }

        /// <summary>
        /// The element type here is SegmentoResultSqlServer, named unlike its neighbours, but it
        /// carries the same three base fields.
        /// </summary>
        [JsonProperty("Segment")]
        public ICollection<SegmentoResultSqlServer> Segmento { get; set; }

        [JsonProperty("SmsSendingType")]
        public ICollection<TipoEnvioSmsSqlServer> TipoEnvioSms { get; set; }

        [JsonProperty("TypeIndication")]
        public ICollection<TipoIndicacaoSqlServer> TipoIndicacao { get; set; }

        [JsonProperty("CouponType")]
        public ICollection<TipoCupomSqlServer> TipoCupom { get; set; }

        [JsonProperty("StatusWoocommerce")]
        public ICollection<StatusWooCommerceSqlServer> StatusWooCommerce { get; set; }

        [JsonProperty("StatusJetNeo")]
        public ICollection<StatusJetNeoSqlServer> StatusJetNeo { get; set; }

        [JsonProperty("StatusTiny")]
        public ICollection<StatusTinySqlServer> StatusTiny { get; set; }

        [JsonProperty("StatusShopify")]
        public ICollection<StatusShopifySqlServer> StatusShopify { get; set; }

        [JsonProperty("StatusMagento")]
        public ICollection<StatusMagentoSqlServer> StatusMagento { get; set; }

        /// <summary>
        /// Keys are not always direct renderings of the property name; for example,
        /// SituacaoPedidoLojaIntegrada becomes "SituationRequestIntegratedStore". Match payload
        /// fields by the attribute string.
        /// </summary>
        [JsonProperty("SituationRequestIntegratedStore")]
        public ICollection<SituacaoPedidoLojaIntegradaSqlServer> SituacaoPedidoLojaIntegrada { get; set; }

        /// <summary>
        /// StatusPedidoWBuy uses the key "BuyOrderStatus", which drops the W in the property name,
        /// and payloads must use this exact key.
        /// </summary>
        [JsonProperty("BuyOrderStatus")]
        public ICollection<StatusPedidoWBuySqlServer> StatusPedidoWBuy { get; set; }

        [JsonProperty("StatusEccosys")]
        public ICollection<StatusEccosysSqlServer> StatusEccosys { get; set; }

        [JsonProperty("StatusIrroba")]
        public ICollection<StatusPedidoIrrobaSqlServer> StatusIrroba { get; set; }

        [JsonProperty("StatusNuvem")]
        public ICollection<StatusPedidoNuvemSqlServer> StatusNuvem { get; set; }

        [JsonProperty("StatusDooca")]
        public ICollection<StatusDoocaSqlServer> StatusDooca { get; set; }

        [JsonProperty("MoipPayments")]
        public ICollection<MoipPaymentsSqlServer> MoipPayments { get; set; }

        [JsonProperty("TypeEmail")]
        public ICollection<TipoEmailSqlServer> TipoEmail { get; set; }

        /// <summary>
        /// MembroFiliais and MembroNosEncontrou appear in JSON as "MemberAffiliates" and
        /// "MemberFoundUs", the same stems LojaRequest uses for its MemberAffiliatesId and
        /// MemberFoundUsId fields.
        /// </summary>
        [JsonProperty("MemberAffiliates")]
        public ICollection<MembroFiliaisSqlServer> MembroFiliais { get; set; }

        [JsonProperty("NpsQuestionType")]
        public ICollection<NpsPerguntaTipoSqlServer> NpsPerguntaTipo { get; set; }

        [JsonProperty("CategoryAward")]
        public ICollection<PremioCategoriaSqlServer> PremioCategoria { get; set; }

        [JsonProperty("MemberFoundUs")]
        public ICollection<MembroNosEncontrouSqlServer> MembroNosEncontrou { get; set; }

        /// <summary>
        /// The elements of every list except Plans expose only Id, Description and Active in JSON.
        /// Plans entries also carry Price.
        /// </summary>
        [JsonProperty("StatusBetalabs")]
        public ICollection<StatusBetalabsSqlServer> StatusBetalabs { get; set; }
    }
}
