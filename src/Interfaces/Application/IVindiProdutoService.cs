/*
 * Product operations on the Vindi partner: list with a filter, fetch one product's detail, and add
 * or update a product.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    public interface IVindiProdutoService : IBaseAppService
    {
        ProdutoVindiModel Listar(FiltroProdutoViewModel filtro);
        void AdicionarOuAtualizar(ProdutoAddVindiModel model);
        ProdutoDetalheVindiModel Obter(FiltroProdutoViewModel filtro);
    }
}
