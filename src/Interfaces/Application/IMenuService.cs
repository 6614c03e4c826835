/*
 * Contract for menu data: it adds and fetches MenuPostgreSql records, while Listar returns them
 * shaped as SchemeMenuViewModel items instead of the stored entity.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMenuService : IBaseAppService
    {
        void Adicionar(MenuPostgreSql request);
        MenuPostgreSql Obter(MenuPostgreSql request);
        IEnumerable<SchemeMenuViewModel> Listar(MenuPostgreSql request);
    }
}
