/*
 * Contract for ConfiguracaoGeral documents keyed by a string chave: single lookup, add, update,
 * and a listing whose chave defaults to null so it can be called without a filter.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IConfiguracaoGeralService
    {
        IList<ConfiguracaoGeral> Listar(string chave = null);
        ConfiguracaoGeral Obter(string chave);
        void Adicionar(ConfiguracaoGeral document);
        void Atualizar(ConfiguracaoGeral document);
    }
}
