/*
 * Two ways to list transactions from one filter: ListarTransacoes returns the partner's own model,
 * and Listar returns view models.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.ViewModels.Vindi;
    using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

    using System.Collections.Generic;

    public interface IVindiTransacaoService : IBaseAppService
    {
        TransacaoVindiModel ListarTransacoes(FiltroTransacaoVindiViewModel filtro);
        IEnumerable<TransacaoVindiViewModel> Listar(FiltroTransacaoVindiViewModel filtro);
    }
}
