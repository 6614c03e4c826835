/*
 * Contract for LojaIndicacaoPostgreSql records: a single lookup and an add, both taking a
 * LojaIndicacaoViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ILojaIndicacaoService
    {
        LojaIndicacaoPostgreSql Obter(LojaIndicacaoViewModel obj);
        void Adicionar(LojaIndicacaoViewModel obj);
    }
}
