/*
 * Contract for LojaNivelPostgreSql records: add, single lookup and listing. Each parameter is
 * named atendenteViewModel but is typed LojaNivelViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaNivelService
    {
        void Adicionar(LojaNivelViewModel atendenteViewModel);
        LojaNivelPostgreSql Obter(LojaNivelViewModel atendenteViewModel);
        IEnumerable<LojaNivelPostgreSql> Listar(LojaNivelViewModel atendenteViewModel);
    }
}
