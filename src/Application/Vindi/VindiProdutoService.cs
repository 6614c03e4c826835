/*
 * Passes Vindi product operations through to ProdutoVindiService. Create sends the Vindi model
 * directly. List and detail first convert the view filter into the Vindi filter through Preencher.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels.Vindi;

namespace LordaVio.Shared.Domain.Application.Vindi
{
    public class VindiProdutoService : BaseService, IVindiProdutoService
    {
        private readonly ProdutoVindiService _produtoVindiService;

        public VindiProdutoService(ProdutoVindiService produtoVindiService)
        {
            _produtoVindiService = produtoVindiService;
        }

        /// <summary>
        /// Sends the model straight to Adicionar. Nothing here checks whether the product already
        /// exists.
        /// </summary>
        public void AdicionarOuAtualizar(ProdutoAddVindiModel model)
        {
            _produtoVindiService.Adicionar(model);
        }

        /// <summary>
        /// Returns Vindi's product list unchanged after converting the filter.
        /// </summary>
        public ProdutoVindiModel Listar(FiltroProdutoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroProdutoVindiModel filtroModel);

            return _produtoVindiService.Listar(filtroModel);
        }

        /// <summary>
        /// Returns one product's detail after the same filter conversion.
        /// </summary>
        public ProdutoDetalheVindiModel Obter(FiltroProdutoViewModel filtro)
        {
            filtro.Preencher(filtro, out FiltroProdutoVindiModel filtroModel);

            return _produtoVindiService.Obter(filtroModel);
        }
    }
}
