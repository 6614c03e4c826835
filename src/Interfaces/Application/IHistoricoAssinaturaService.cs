/*
 * Contract for subscription-history records. The HistoricoAssinaturaService implementation
 * supports Adicionar, which imports from the subscription list, and ListarPor, which pages with a
 * total; Obter and Listar throw NotSupportedException there.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IHistoricoAssinaturaService : IBaseAppService
    {
        void Adicionar(HistoricoAssinatura historicoAssinatura);
        HistoricoAssinatura Obter(HistoricoAssinatura historicoAssinatura);
        IEnumerable<HistoricoAssinatura> Listar(HistoricoAssinatura historicoAssinatura);
        Resultado ListarPor(HistoricoAssinatura historicoAssinatura);
    }
}
