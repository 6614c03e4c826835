/*
 * Contract for communication records. Both members take a ComunicacaoViewModel: Obter returns the
 * stored ComunicacaoPostgreSql, and Adicionar returns nothing.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IComunicacaoService
    {
        ComunicacaoPostgreSql Obter(ComunicacaoViewModel comunicacao);
        void Adicionar(ComunicacaoViewModel comunicacao);
    }
}
