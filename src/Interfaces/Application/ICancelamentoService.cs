/*
 * Contract for cancellation records. Both members take a CancelamentoViewModel: Obter returns the
 * stored CancelamentoPostgreSql, and Adicionar returns nothing.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ICancelamentoService
    {
        CancelamentoPostgreSql Obter(CancelamentoViewModel comunicacao);
        void Adicionar(CancelamentoViewModel comunicacao);
    }
}
