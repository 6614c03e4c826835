/*
 * A single asynchronous Executar. Callers that omit the arguments get dias 2, cadastrarEmpresa
 * true and awaitExec false.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using System.Threading.Tasks;

    public interface INiboVindiService : IBaseAppService
    {
        Task Executar(int dias = 2, bool cadastrarEmpresa = true, bool awaitExec = false);
    }
}
