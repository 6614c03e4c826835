// Stand-in for the client of Iugu's API (no Iugu server here): a customer's payment methods, as PartnerStore keeps them (kind "payment-methods").
namespace LordaVio.Shared.Data.Partners.Outros.Iugu.Models
{
    /// <summary>The payment method to add: a card token made by Iugu's page, to become the default or not.</summary>
    public class MetodoMeioDePagamentoModels
    {
        public string description { get; set; }
        public bool set_as_default { get; set; }
        public string token { get; set; }
    }

    public class MeioDePagamentoModels
    {
        public string Id { get; set; }
        public string CustomerId { get; set; }
        public string Description { get; set; }
        public string ItemType { get; set; }
    }
}
