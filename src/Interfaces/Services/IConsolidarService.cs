/*
 * Two consolidation jobs, each given a day count: one as a double and one as an int.
 */
namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IConsolidarService
    {
        void ConsolidarLojasInadimplentes(double dias);
        void ConsolidarRelatorioClientesParaCs(int dias);
    }
}
