/*
 * Declares a contract over NivelMembroPostgreSql records in which both members take a
 * NivelMembroViewModel. Obter returns one record and Adicionar returns nothing.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface INivelMembroService
    {
        NivelMembroPostgreSql Obter(NivelMembroViewModel nivelClienteViewModel);
        void Adicionar(NivelMembroViewModel nivelClienteViewModel);
    }
}
