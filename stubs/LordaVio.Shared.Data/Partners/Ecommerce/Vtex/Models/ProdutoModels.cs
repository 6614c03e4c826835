// Stand-in for the client of VTEX's API (no VTEX server here): the shop's products, prices and stock as kept in PartnerStore.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models
{
    public class ProdutoObjetoModels
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A product as VTEX's search gives it.</summary>
    public class ProdutoObjetoPorModels
    {
        public string ProductId { get; set; }

        public string ProductName { get; set; }
    }

    public class PrecoObjetoModels
    {
        public string ItemId { get; set; }

        public decimal BasePrice { get; set; }

        public decimal ListPrice { get; set; }
    }

    public class EstoqueModels
    {
        public string ProductId { get; set; }

        public int TotalQuantity { get; set; }
    }
}
