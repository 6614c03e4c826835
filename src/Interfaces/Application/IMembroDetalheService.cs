/*
 * Declares a single write, Adicionar, which takes a MembroDetalhePostgreSql and returns nothing,
 * so callers get no result back from it.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IMembroDetalheService
    {
        void Adicionar(MembroDetalhePostgreSql obj);
    }
}
