// Stand-in for the client of Vindi's API (no Vindi server here): adds and lists the products kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class ProdutoVindiService
    {
        private readonly string _apiKey;

        public ProdutoVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        public void Adicionar(ProdutoAddVindiModel model)
        {
            VindiStore.Adicionar(_apiKey, "products", new ProductProdutoVindiModel
            {
                Id = PartnerStore.NextId(),
                Name = model.Name,
                Code = model.Code,
                Description = model.Description,
                Status = model.Status,
                PricingSchema = model.PricingSchema
            });
        }

        public ProdutoVindiModel Listar(FiltroProdutoVindiModel filtro)
        {
            return new ProdutoVindiModel { Products = VindiStore.Filtrar(Produtos(), filtro, x => x.Id, x => x.Code) };
        }

        public ProdutoDetalheVindiModel Obter(FiltroProdutoVindiModel filtro)
        {
            return new ProdutoDetalheVindiModel { Product = Produtos().FirstOrDefault(x => x.Id == filtro.Id) };
        }

        private List<ProductProdutoVindiModel> Produtos()
        {
            return VindiStore.Listar<ProductProdutoVindiModel>(_apiKey, "products");
        }
    }
}
