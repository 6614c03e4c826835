/*
 * Declares a contract over PremioAprovarDetalhePostgreSql records in which each member takes a
 * PremioAprovarDetalheViewModel. Only Obter returns data, a single record.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IPremioAprovarDetalheService
    {
        PremioAprovarDetalhePostgreSql Obter(PremioAprovarDetalheViewModel obj);
        void Finalizar(PremioAprovarDetalheViewModel viewModel);
        void Adicionar(PremioAprovarDetalheViewModel obj);
    }
}
