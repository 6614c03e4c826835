/*
 * Stores and reads lists of objects under a string key, and both read methods return whole lists.
 */
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Cache
{
    public interface IDiscoCache
    {
        List<T> Obter<T>(string chave) where T : class;
        List<T> Listar<T>(string chave) where T : class;
        void Adicionar<T>(string chave, List<T> valor) where T : class;
    } 
}
