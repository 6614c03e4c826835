/*
 * Declares whitelist management over Mongo Whitelist entities.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IWhitelistService
    {
        void Remover(Whitelist obj);
        void Adicionar(Whitelist obj);
        /// <summary>
        /// The defaults here are no filter, skip 0 and limit 50, while ListarPor searches by domain
        /// with limit 20 and returns a Resultado.
        /// </summary>
        IList<Whitelist> Listar(Whitelist obj = null, int skip = 0, int limit = 50);
        Resultado ListarPor(string domain, int skip = 0, int limit = 20);
        Whitelist Obter(WhitelistViewModel obj);
    }
}
