/*
 * Worker contract identified by a string Tipo and run through Executar with a responsavelCadastro
 * value.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IOutrosWorkerService
    {
        string Tipo { get; }

        void Executar(string responsavelCadastro);
    }
}
