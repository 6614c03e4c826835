/*
 * Subscription operations on the Vindi partner: add, update, cancel and reactivate a subscription,
 * add or remove extra products, list with a filter, and read paged history.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels;
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
    using System;
    using System.Collections.Generic;

    public interface IVindiAssinaturaService : IBaseAppService
    {
        void RemoverProdutosExtras(AssinaturaAddVindiViewModel model);
        void AdicionarProdutosExtras(AssinaturaAddVindiViewModel model);
        /// <summary>
        /// The page defaults to 1 when the caller does not pass one.
        /// </summary>
        IEnumerable<HistoricoAsssinaturaVindiViewModel> ListarHistorico(Guid memnbroPaiId, int appId, int page = 1);
        void Atualizar(AssinaturaAddVindiViewModel model);
        /// <summary>
        /// The existing subscription is optional and defaults to null when omitted.
        /// </summary>
        void Reativar(AssinaturaAddVindiViewModel model, AssinaturaVindiModel assinatura = null);
        void Cancelar(AssinaturaAddVindiViewModel model, AssinaturaVindiModel assinatura = null);
        AssinaturaVindiModel Listar(FiltroAssinaturaViewModel filtro);
        void Adicionar(AssinaturaAddVindiViewModel model);
    }
}
