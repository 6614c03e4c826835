/*
 * Contract with one listing, which takes a LogTransacaoViewModel and returns a Resultado.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILogTransacaoService
    {
        Resultado Listar(LogTransacaoViewModel request);
    }
}
