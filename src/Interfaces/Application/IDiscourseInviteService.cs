/*
 * Contract with one member, Convidar, which takes a LojaRequest and returns nothing.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IDiscourseInviteService
    {
        void Convidar(LojaRequest model);
    }
}
