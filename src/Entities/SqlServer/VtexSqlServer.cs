/*
 * Defines the shared shape of a lookup entry: an Id, a description and an active flag, serialized
 * as "Id", "Description" and "Active". It adds one empty subclass per lookup so that each
 * collection in EnumsSqlServer has its own element type. Only PlanSqlServer adds a field, Price.
 */
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class BaseEnumsSqlServer
    {
        /// <summary>
        /// Ativo defaults to true, so an entry whose JSON omits "Active" stays active, while an
        /// explicit false still overrides it.
        /// </summary>
        public BaseEnumsSqlServer()
        {
            Ativo = true;
        }

        /// <summary>
        /// Ids are strings rather than Guids, unlike the Guid ids in LojaRequest, so values are
        /// stored and compared as text.
        /// </summary>
        [JsonProperty("Id")]
        public string Id { get; set; }

        /// <summary>
        /// Descricao is exposed under the key "Description". The property can be renamed without
        /// changing JSON as long as the attribute string stays.
        /// </summary>
        [JsonProperty("Description")]
        public string Descricao { get; set; }

        [JsonProperty("Active")]
        public bool Ativo { get; set; }
    }

    /// <summary>
    /// Adds nothing to the base; the separate type only tells this list apart from the others at
    /// compile time.
    /// </summary>
    public class VtexSqlServer : BaseEnumsSqlServer
    {
    }

    public class PlanSqlServer : BaseEnumsSqlServer
    {
        /// <summary>
        /// Price has no JsonProperty attribute, so Newtonsoft.Json uses the property name "Price"
        /// as the key.
        /// </summary>
        public decimal Price { get; set; }
    }

    public class StatusBetalabsSqlServer : BaseEnumsSqlServer
    {
    }

    public class MembroNosEncontrouSqlServer : BaseEnumsSqlServer
    {
    }

    public class PremioCategoriaSqlServer : BaseEnumsSqlServer
    {
    }

    public class NpsPerguntaTipoSqlServer : BaseEnumsSqlServer
    {
    }

    public class MembroFiliaisSqlServer : BaseEnumsSqlServer
    {
    }
    public class AplicativosSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoMoedaSqlServer : BaseEnumsSqlServer
    {
    }

    public class LocalVendaSqlServer : BaseEnumsSqlServer
    {
    }

    public class ParceirosSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoPontucacaoSqlServer : BaseEnumsSqlServer
    {
    }

    public class AnalyticsSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoPontuacaoExtraSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoGamificacaoSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoTrackSqlServer : BaseEnumsSqlServer
    {
    }

    public class PerfilSqlServer : BaseEnumsSqlServer
    {
    }

    public class AfiliadoStatusVendaSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoVisitaSqlServer : BaseEnumsSqlServer
    {
    }

    public class PlanoEscolhidoSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusCashBackSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusPontuacaoSqlServer : BaseEnumsSqlServer
    {
    }

    public class SexoSqlServer : BaseEnumsSqlServer
    {
    }

    public class ServicoParceiroSqlServer : BaseEnumsSqlServer
    {
    }

    public class OperadoraRecargaSqlServer : BaseEnumsSqlServer
    {
    }

    public class FormaDePagamentoSqlServer : BaseEnumsSqlServer
    {
    }

    public class ParceiroStatusTransacaoSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusPedidoXtechSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusPedidoXtechOriginalSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoRelatorioSqlServer : BaseEnumsSqlServer
    {
    }

    public class SegmentoResultSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoEnvioSmsSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoIndicacaoSqlServer : BaseEnumsSqlServer
    {
    }

    public class TipoCupomSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusWooCommerceSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusJetNeoSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusTinySqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusShopifySqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusDoocaSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusMagentoSqlServer : BaseEnumsSqlServer
    {
    }

    /// <summary>
    /// Has the same base shape as StatusMagentoSqlServer but is a distinct type, so its instances
    /// cannot be added to the StatusMagento collection.
    /// </summary>
    public class SituacaoMagentoSqlServer : BaseEnumsSqlServer
    {
    }

    public class SituacaoPedidoLojaIntegradaSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusPedidoWBuySqlServer : BaseEnumsSqlServer
    {
    }

    /// <summary>
    /// These two types back the StatusIrroba and StatusNuvem lists, so their names differ from
    /// those list properties.
    /// </summary>
    public class StatusPedidoIrrobaSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusPedidoNuvemSqlServer : BaseEnumsSqlServer
    {
    }

    public class StatusEccosysSqlServer : BaseEnumsSqlServer
    {
    }

    public class MoipPaymentsSqlServer : BaseEnumsSqlServer
    {
    }

    /// <summary>
    /// Like every element type used in EnumsSqlServer, this one only derives from
    /// BaseEnumsSqlServer and pairs with one list property there.
    /// </summary>
    public class TipoEmailSqlServer : BaseEnumsSqlServer
    {
    }
}
