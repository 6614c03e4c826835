/*
 * Generic cache contract keyed by string that stores and returns List<T> values for reference
 * types T, through Obter, Listar and Adicionar.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IDiscoCacheService
    {
        List<T> Obter<T>(string chave) where T : class;
        List<T> Listar<T>(string chave) where T : class;
        void Adicionar<T>(string chave, List<T> valor) where T : class;
    }
}
