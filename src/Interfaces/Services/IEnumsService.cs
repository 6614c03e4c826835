/*
 * Single parameterless call that returns an EnumsSqlServer instance.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IEnumsService
    {
        EnumsSqlServer Listar();
    }
}
