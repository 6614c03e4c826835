/*
 * Contract for LojaDetalhePostgreSql: one lookup and three separate add methods, for Ajuda,
 * Regulamento and Lgpd, all taking the same LojaDetalheViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaDetalheService
    {
        LojaDetalhePostgreSql Obter(LojaDetalheViewModel obj);
        void AdicionarAjuda(LojaDetalheViewModel obj);
        void AdicionarRegulamento(LojaDetalheViewModel obj);
        void AdicionarLgpd(LojaDetalheViewModel obj);
    }
}
