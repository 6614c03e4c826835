/*
 * Passes list-valued cache entries straight through to the injected IDiscoCache. Adicionar stores
 * a List<T> under a string key, and Obter and Listar read by key. Both reads forward to separate
 * cache methods, so any difference between them lies in that cache.
 */
using LordaVio.Shared.Domain.Interfaces.Repositories.Cache;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class DiscoCacheService : IDiscoCacheService
    {
        private readonly IDiscoCache _discoCache;

        public DiscoCacheService(
            IDiscoCache discoCache
        )
        {
            _discoCache = discoCache;
        }

        public void Adicionar<T>(string chave, List<T> valor) where T : class
        {
            _discoCache.Adicionar(chave, valor);
        }

        public List<T> Obter<T>(string chave) where T : class
        {
            return _discoCache.Obter<T>(chave);
        }

        public List<T> Listar<T>(string chave) where T : class
        {
            return _discoCache.Listar<T>(chave);
        }
    }
}
