/*
 * Contract for LojaDatasComemorativaPostgreSql records. Lookup, listing, update and add each take
 * a LojaDatasComemorativaViewModel; Obter returns one entity and Listar returns a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaDatasComemorativaService
    {
        LojaDatasComemorativaPostgreSql Obter(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel);
        IEnumerable<LojaDatasComemorativaPostgreSql> Listar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel);
        void Atualizar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel);
        void Adicionar(LojaDatasComemorativaViewModel lojaDatasComemorativaViewModel);
    }
}
