/*
 * Lookup, listing, insert and update of LojaDeApps, each taking the entity itself as input. Unlike
 * most contracts here, it does not extend IBaseAppService.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    using LordaVio.Shared.Domain.Entities.PostgreSql;
    using System.Collections.Generic;

    public interface ILojaDeAppsService
    {
        LojaDeApps Obter(LojaDeApps obj);

        IEnumerable<LojaDeApps> Listar(LojaDeApps obj);

        void Adicionar(LojaDeApps obj);

        void Atualizar(LojaDeApps obj);
    }
}
