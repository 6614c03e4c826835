// Stand-in for the client of Nuvemshop's API (no Nuvemshop server here): the coupon the domain made for a product award.
namespace LordaVio.Shared.Data.Partners.Ecommerce.NuvemShop.Models
{
    public class ResultCupomProdutoNuvemShopViewModels
    {
        public string Cupom { get; set; }

        public decimal ValorCupom { get; set; }

        public bool Sucesso { get; set; }

        public string NomeProduto { get; set; }

        public string UrlProduto { get; set; }

        public bool ComVariaveis { get; set; }
    }
}
