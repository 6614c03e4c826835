// Stand-in for the client of Vindi's API (no Vindi server here): the short forms Vindi embeds of a customer, payment method or other record.
namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Models
{
    public class CustomerResumoVindiModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }

    public class PaymentMethodResumoVindiModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string PublicName { get; set; }
    }

    /// <summary>A plan, product, subscription, bill or payment company as another record embeds it.</summary>
    public class ReferenciaVindiModel
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
