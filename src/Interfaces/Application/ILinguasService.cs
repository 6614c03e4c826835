/*
 * Contract for languages stored as LinguasPostgreSql: a listing, a single lookup and an add, each
 * taking a LinguasViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILinguasService
    {
        IEnumerable<LinguasPostgreSql> Listar(LinguasViewModel linguasViewModel);
        LinguasPostgreSql Obter(LinguasViewModel linguasViewModel);
        void Adicionar(LinguasViewModel linguasViewModel);
    }
}
