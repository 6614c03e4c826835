/*
 * Contract for BlackListEmail entries: add, remove, single lookup by domain, a paged listing, and
 * a domain-filtered listing wrapped in Resultado.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IBlackListEmailService
    {
        void Remover(BlackListEmail obj);
        void Adicionar(BlackListEmail obj);
        /// <summary>
        /// Called with no arguments, this means a null filter, skip 0 and limit 50. ListarPor
        /// defaults to limit 20 instead.
        /// </summary>
        IList<BlackListEmail> Listar(BlackListEmail obj = null, int skip = 0, int limit = 50);
        BlackListEmail Obter(string domain);
        Resultado ListarPor(string domain, int skip = 0, int limit = 20);
    }
}
