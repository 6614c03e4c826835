/*
 * Contract with one member that takes a PlanoResponseModels from the Iugu partner models and
 * returns nothing.
 */
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IIuguService
    {
        void AdicionarPlano(PlanoResponseModels plano);
    }
}
