// Stand-in for the client of Vindi's API (no Vindi server here): subscriptions, their items and periods, as PartnerStore keeps them (kind "subscriptions").
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    /// <summary>The subscription to add: a customer, a plan, a payment method and the products to bill.</summary>
    public class AssinaturaAddVindiModel
    {
        public long CustomerId { get; set; }
        public long PlanId { get; set; }
        public string PaymentMethodCode { get; set; }
        public string Code { get; set; }
        public List<ProductItemAssinaturaAddVindiModel> ProductItems { get; set; }
    }

    public class ProductItemAssinaturaAddVindiModel
    {
        public long ProductId { get; set; }
    }

    /// <summary>A subscription as kept; Status is "active" or "canceled".</summary>
    public class SubscriptionAssinaturaVindiModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Status { get; set; }
        public CustomerResumoVindiModel Customer { get; set; }
        public ReferenciaVindiModel Plan { get; set; }
        public PaymentMethodResumoVindiModel PaymentMethod { get; set; }
        public PeriodVindiModel CurrentPeriod { get; set; }
        public List<ProductItemItemsAssinaturaModel> ProductItems { get; set; }
    }

    /// <summary>A product billed by a subscription; Status is "active" or "inactive".</summary>
    public class ProductItemItemsAssinaturaModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
        public long Quantity { get; set; }
        public int? Cycles { get; set; }
        public ProductProdutoVindiModel Product { get; set; }
    }

    public class AssinaturaVindiModel
    {
        public List<SubscriptionAssinaturaVindiModel> Subscriptions { get; set; }
    }

    public class AssinaturaResultadoVindiModel
    {
        public SubscriptionAssinaturaVindiModel Subscription { get; set; }
    }

    /// <summary>A page of a subscription's product items.</summary>
    public class ItemsAssinaturaVindiModel
    {
        public List<ProductItemItemsAssinaturaModel> ProductItems { get; set; }
    }

    /// <summary>The product to add to a subscription.</summary>
    public class ItemsAssinaturaAddVindiModel
    {
        public long SubscriptionId { get; set; }
        public long ProductId { get; set; }
        public long Quantity { get; set; }
        public int? Cycles { get; set; }
    }

    /// <summary>The new status of a subscription's product item.</summary>
    public class ProdutoItemsAssinaturaAddVindiModel
    {
        public long Id { get; set; }
        public string Status { get; set; }
    }

    /// <summary>A billing period of a subscription, with the usages recorded on it.</summary>
    public class PeriodVindiModel
    {
        public long Id { get; set; }
        public List<UsagePeriodoVindiModel> Usages { get; set; }
    }

    public class PeriodoVindiModel
    {
        public PeriodVindiModel Period { get; set; }
    }

    /// <summary>The usage to record on a period: a quantity of a product (or of a subscription's product item).</summary>
    public class RegistroPeriodoModel
    {
        public long PeriodId { get; set; }
        public long? ProductItemId { get; set; }
        public long? ProductId { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>A usage as kept, with its id.</summary>
    public class UsagePeriodoVindiModel : RegistroPeriodoModel
    {
        public long Id { get; set; }
    }
}
