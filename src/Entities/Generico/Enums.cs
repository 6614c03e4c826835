/*
 * Holds lookup lists of id, description and active flag that Newtonsoft.Json reads and writes as
 * one JSON object. Each list property has an English JSON name and a Portuguese C# name. Every
 * item type is an empty subclass of BaseEnums, or adds a single price field in Plan's case, so the
 * lists differ by element type only. The constructor fills most lists with empty lists so they
 * start non-null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.Generico
{
    public class Enums
    {
        /// <summary>
        /// Newtonsoft.Json calls this parameterless constructor before it fills properties. A list
        /// missing from the incoming JSON therefore keeps the empty list set here instead of
        /// becoming null, and it is written back out as [] rather than null.
        /// </summary>
        public Enums()
        {
            Aplicativos = new List<Aplicativos>();
            TipoMoeda = new List<TipoMoeda>();
            LocalVenda = new List<LocalVenda>();
            Parceiros = new List<Parceiros>();
            TipoPontucacao = new List<TipoPontucacao>();
            Analytics = new List<Analytics>();
            TipoPontuacaoExtra = new List<TipoPontuacaoExtra>();
            TipoGamificacao = new List<TipoGamificacao>();
            TipoTrack = new List<TipoTrack>();
            Perfil = new List<Perfil>();
            AfiliadoStatusVenda = new List<AfiliadoStatusVenda>();
            TipoVisita = new List<TipoVisita>();
            TipoVisita = new List<TipoVisita>();
            PlanoEscolhido = new List<PlanoEscolhido>();
            StatusCashBack = new List<StatusCashBack>();
            StatusPontuacao = new List<StatusPontuacao>();
            Sexo = new List<Sexo>();
            ServicoParceiro = new List<ServicoParceiro>();
            OperadoraRecarga = new List<OperadoraRecarga>();
            FormaDePagamento = new List<FormaDePagamento>();
            ParceiroStatusTransacao = new List<ParceiroStatusTransacao>();
            StatusPedidoXtech = new List<StatusPedidoXtech>();
            StatusPedidoXtechOriginal = new List<StatusPedidoXtechOriginal>();
            TipoRelatorio = new List<TipoRelatorio>();
            Segmento = new List<SegmentoResult>();
            TipoEnvioSms = new List<TipoEnvioSms>();
            TipoIndicacao = new List<TipoIndicacao>();
            TipoCupom = new List<TipoCupom>();
            StatusWooCommerce = new List<StatusWooCommerce>();
            StatusJetNeo = new List<StatusJetNeo>();
            StatusMagento = new List<StatusMagento>();
            SituacaoPedidoLojaIntegrada = new List<SituacaoPedidoLojaIntegrada>();
            StatusPedidoWBuy = new List<StatusPedidoWBuy>();
            StatusEccosys = new List<StatusEccosys>();
            MoipPayments = new List<MoipPayments>();
            TipoEmail = new List<TipoEmail>();
            MembroFiliais = new List<MembroFiliais>();
            NpsPerguntaTipo = new List<NpsPerguntaTipo>();
            PremioCategoria = new List<PremioCategoria>();
            MembroNosEncontrou = new List<MembroNosEncontrou>();
            StatusBetalabs = new List<StatusBetalabs>();
            StatusTiny = new List<StatusTiny>();
            StatusShopify = new List<StatusShopify>();
            StatusDooca = new List<StatusDooca>();
            Plans = new List<Plan>();
            Vtex = new List<Vtex>();
            StatusIrroba = new List<StatusPedidoIrroba>();
            StatusNuvem = new List<StatusPedidoNuvem>();
        }

        /// <summary>
        /// The attribute's string is the wire name. Renaming the C# property leaves the JSON
        /// unchanged, but editing the attribute breaks payloads that use the old key; for example,
        /// Aplicativos travels as "Applications" and TipoMoeda as "CurrencyType".
        /// </summary>
        [JsonProperty("Vtex")]
        public IEnumerable<Vtex> Vtex { get; set; }

        [JsonProperty("Plans")]
        public IEnumerable<Plan> Plans { get; set; }

        [JsonProperty("Applications")]
        public IEnumerable<Aplicativos> Aplicativos { get; set; }
        [JsonProperty("CurrencyType")]
        public IEnumerable<TipoMoeda> TipoMoeda { get; set; }
        [JsonProperty("LocationSale")]
        public IEnumerable<LocalVenda> LocalVenda { get; set; }
        [JsonProperty("Partners")]
        public IEnumerable<Parceiros> Parceiros { get; set; }
        /// <summary>
        /// The C# name keeps its spelling TipoPontucacao, matching its element class; the JSON key
        /// is "ScoreType".
        /// </summary>
        [JsonProperty("ScoreType")]
        public IEnumerable<TipoPontucacao> TipoPontucacao { get; set; }
        [JsonProperty("Analytics")]
        public IEnumerable<Analytics> Analytics { get; set; }
        [JsonProperty("ExtraScoreType")]
        public IEnumerable<TipoPontuacaoExtra> TipoPontuacaoExtra { get; set; }
        [JsonProperty("GamificationType")]
        public IEnumerable<TipoGamificacao> TipoGamificacao { get; set; }
        [JsonProperty("TypeTrack")]
        public IEnumerable<TipoTrack> TipoTrack { get; set; }
        [JsonProperty("Profile")]
        public IEnumerable<Perfil> Perfil { get; set; }
        [JsonProperty("AffiliateStatusSale")]
        public IEnumerable<AfiliadoStatusVenda> AfiliadoStatusVenda { get; set; }
        [JsonProperty("TypeVisit")]
        public IEnumerable<TipoVisita> TipoVisita { get; set; }
        [JsonProperty("ChosenPlan")]
        public IEnumerable<PlanoEscolhido> PlanoEscolhido { get; set; }
        [JsonProperty("StatusCashBack")]
        public IEnumerable<StatusCashBack> StatusCashBack { get; set; }
        [JsonProperty("StatusScore")]
        public IEnumerable<StatusPontuacao> StatusPontuacao { get; set; }
        [JsonProperty("Sex")]
        public IEnumerable<Sexo> Sexo { get; set; }
        [JsonProperty("PartnerService")]
        public IEnumerable<ServicoParceiro> ServicoParceiro { get; set; }
        [JsonProperty("RechargeOperator")]
        public IEnumerable<OperadoraRecarga> OperadoraRecarga { get; set; }
        [JsonProperty("FormOfPayment")]
        public IEnumerable<FormaDePagamento> FormaDePagamento { get; set; }
        [JsonProperty("PartnerStatusTransaction")]
        public IEnumerable<ParceiroStatusTransacao> ParceiroStatusTransacao { get; set; }
        [JsonProperty("XtechOrderStatus")]
        public IEnumerable<StatusPedidoXtech> StatusPedidoXtech { get; set; }
        [JsonProperty("OriginalXtechOrderStatus")]
        public IEnumerable<StatusPedidoXtechOriginal> StatusPedidoXtechOriginal { get; set; }
        [JsonProperty("ReportType")]
        public IEnumerable<TipoRelatorio> TipoRelatorio { get; set; }
        /// <summary>
        /// The element type is SegmentoResult while the property is Segmento, so the list holds
        /// SegmentoResult items under the "Segment" key.
        /// </summary>
        [JsonProperty("Segment")]
        public IEnumerable<SegmentoResult> Segmento { get; set; }
        [JsonProperty("SmsSendingType")]
        public IEnumerable<TipoEnvioSms> TipoEnvioSms { get; set; }
        [JsonProperty("TypeIndication")]
        public IEnumerable<TipoIndicacao> TipoIndicacao { get; set; }
        [JsonProperty("CouponType")]
        public IEnumerable<TipoCupom> TipoCupom { get; set; }
        [JsonProperty("StatusWoocommerce")]
        public IEnumerable<StatusWooCommerce> StatusWooCommerce { get; set; }
        [JsonProperty("StatusJetNeo")]
        public IEnumerable<StatusJetNeo> StatusJetNeo { get; set; }
        [JsonProperty("StatusTiny")]
        public IEnumerable<StatusTiny> StatusTiny { get; set; }
        [JsonProperty("StatusShopify")]
        public IEnumerable<StatusShopify> StatusShopify { get; set; }
        [JsonProperty("StatusMagento")]
        public IEnumerable<StatusMagento> StatusMagento { get; set; }
        [JsonProperty("SituationRequestIntegratedStore")]
        public IEnumerable<SituacaoPedidoLojaIntegrada> SituacaoPedidoLojaIntegrada { get; set; }
        /// <summary>
        /// The JSON key "BuyOrderStatus" does not share the WBuy wording of the C# name, so a
        /// search by JSON key finds this property only through the attribute.
        /// </summary>
        [JsonProperty("BuyOrderStatus")]
        public IEnumerable<StatusPedidoWBuy> StatusPedidoWBuy { get; set; }
        [JsonProperty("StatusEccosys")]
        public IEnumerable<StatusEccosys> StatusEccosys { get; set; }
        /// <summary>
        /// StatusIrroba and StatusNuvem hold StatusPedidoIrroba and StatusPedidoNuvem items; the
        /// property names drop the Pedido part of their element types.
        /// </summary>
        [JsonProperty("StatusIrroba")]
        public IEnumerable<StatusPedidoIrroba> StatusIrroba { get; set; }
        [JsonProperty("StatusNuvem")]
        public IEnumerable<StatusPedidoNuvem> StatusNuvem { get; set; }
        /// <summary>
        /// The constructor assigns nothing to StatusSimplo7, PorqueUsarAPlataforma or
        /// MotivoCancelamento, so these three stay null until set or read from JSON, and they
        /// serialize as null when absent.
        /// </summary>
        [JsonProperty("StatusSimplo7")]
        public IEnumerable<StatusSimplo7> StatusSimplo7 { get; set; }
        [JsonProperty("WhyYouChoseToUse")]
        public IEnumerable<PorqueUsarAPlataforma> PorqueUsarAPlataforma { get; set; }
        [JsonProperty("ReasonForCancellation")]
        public IEnumerable<MotivoCancelamento> MotivoCancelamento { get; set; }
        [JsonProperty("StatusDooca")]
        public IEnumerable<StatusDooca> StatusDooca { get; set; }
        [JsonProperty("MoipPayments")]
        public IEnumerable<MoipPayments> MoipPayments { get; set; }
        [JsonProperty("TypeEmail")]
        public IEnumerable<TipoEmail> TipoEmail { get; set; }
        [JsonProperty("MemberAffiliates")]
        public IEnumerable<MembroFiliais> MembroFiliais { get; set; }
        [JsonProperty("NpsQuestionType")]
        public IEnumerable<NpsPerguntaTipo> NpsPerguntaTipo { get; set; }
        [JsonProperty("CategoryAward")]
        public IEnumerable<PremioCategoria> PremioCategoria { get; set; }
        [JsonProperty("MemberFoundUs")]
        public IEnumerable<MembroNosEncontrou> MembroNosEncontrou { get; set; }
        [JsonProperty("StatusBetalabs")]
        public IEnumerable<StatusBetalabs> StatusBetalabs { get; set; }
    }

    /// <summary>
    /// Common shape of every lookup entry: a string Id, a description and an active flag, mapped to
    /// the English keys "Id", "Description" and "Active".
    /// </summary>
    public class BaseEnums
    {
        public BaseEnums()
        {
            // Ativo starts true, so an entry built in code, or read from JSON without an "Active"
            // key, counts as active; only an explicit false turns it off. For example,
            // {"Id":"1","Description":"x"} reads back with Ativo true.
            Ativo = true;
        }

        /// <summary>
        /// Id is a string, so numeric and text codes both fit, and comparisons between entries are
        /// string comparisons.
        /// </summary>
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("Description")]
        public string Descricao { get; set; }
        [JsonProperty("Active")]
        public bool Ativo { get; set; }
    }

    public class Vtex : BaseEnums
    {
    }
    /// <summary>
    /// Plan is the one entry type with an extra field. Price has no JsonProperty attribute, so
    /// Newtonsoft.Json uses the property name and writes it as "Price".
    /// </summary>
    public class Plan : BaseEnums
    {
        public decimal Price { get; set; }
    }

    /// <summary>
    /// These subclasses add no members; each exists so a list in Enums has its own element type
    /// while sharing the Id, Descricao and Ativo mapping from BaseEnums.
    /// </summary>
    public class StatusBetalabs : BaseEnums { }
    public class MembroNosEncontrou : BaseEnums { }
    public class PremioCategoria : BaseEnums { }
    public class NpsPerguntaTipo : BaseEnums { }
    public class MembroFiliais : BaseEnums { }
    public class Aplicativos : BaseEnums { }
    public class TipoMoeda : BaseEnums { }
    public class LocalVenda : BaseEnums { }
    public class Parceiros : BaseEnums { }
    public class TipoPontucacao : BaseEnums { }
    public class Analytics : BaseEnums { }
    public class TipoPontuacaoExtra : BaseEnums { }
    public class TipoGamificacao : BaseEnums { }
    public class TipoTrack : BaseEnums { }
    public class Perfil : BaseEnums { }
    public class AfiliadoStatusVenda : BaseEnums { }
    public class TipoVisita : BaseEnums { }
    public class PlanoEscolhido : BaseEnums { }
    public class StatusCashBack : BaseEnums { }
    public class StatusPontuacao : BaseEnums { }
    public class Sexo : BaseEnums { }
    public class ServicoParceiro : BaseEnums { }
    public class OperadoraRecarga : BaseEnums { }
    public class FormaDePagamento : BaseEnums { }
    public class ParceiroStatusTransacao : BaseEnums { }
    public class StatusPedidoXtech : BaseEnums { }
    public class StatusPedidoXtechOriginal : BaseEnums { }
    public class TipoRelatorio : BaseEnums { }
    public class SegmentoResult : BaseEnums { }
    public class TipoEnvioSms : BaseEnums { }
    public class TipoIndicacao : BaseEnums { }
    public class TipoCupom : BaseEnums { }
    public class StatusWooCommerce : BaseEnums { }
    public class StatusJetNeo : BaseEnums { }
    public class StatusSimplo7 : BaseEnums { }
    public class PorqueUsarAPlataforma : BaseEnums { }
    public class MotivoCancelamento : BaseEnums { }
    public class StatusTiny: BaseEnums { }
    public class StatusShopify : BaseEnums { }
    public class StatusDooca : BaseEnums { }
    public class StatusMagento : BaseEnums { }
    public class SituacaoMagento : BaseEnums { }
    public class SituacaoPedidoLojaIntegrada : BaseEnums { }
    public class StatusPedidoWBuy : BaseEnums { }
    public class StatusPedidoIrroba : BaseEnums { }
    public class StatusPedidoNuvem : BaseEnums { }
    public class StatusEccosys : BaseEnums { }
    public class MoipPayments : BaseEnums { }
    public class TipoEmail : BaseEnums { }
}
