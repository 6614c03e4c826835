/*
 * Contract for adding one EnumPostgreSql entry and reading entries back as a single Enums object.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IEnumsService : IBaseAppService
    {
        void Adicionar(EnumPostgreSql obj);
        Enums Listar();
    }
}
