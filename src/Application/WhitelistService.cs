/*
 * Keeps whitelist entries keyed by domain through IWhitelistRepository. Adicionar acts as an
 * upsert on the lowercased domain and Remover deletes by _id. Listar walks every page until the
 * repository returns an empty one, while ListarPor returns a single page with the total count for
 * the same filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;

namespace LordaVio.Shared.Domain.Application
{
    public class WhitelistService : IWhitelistService
    {
        private readonly IWhitelistRepository _whitelistRepository;

        public WhitelistService(IWhitelistRepository whitelistRepository)
        {
            _whitelistRepository = whitelistRepository;
        }

        public void Adicionar(Whitelist obj)
        {
            // Looks up an existing entry by the lowercased domain, so domains that differ only in
            // case count as the same entry.
            var whitelist = _whitelistRepository.Obter(new Whitelist
            {
                Domain = Util.ToLowerCase(obj.Domain)
            });
            // On a match nothing is inserted: the stored entry gets both timestamps reset from
            // Util.DataHoraBrasilia and AnswerChange set from the incoming AccountManager, and the
            // other fields of obj are ignored.
            if (whitelist != null)
            {
                whitelist.DateRegister = Util.DataHoraBrasilia;
                whitelist.DataChange = Util.DataHoraBrasilia;
                whitelist.AnswerChange = obj.AccountManager;
                _whitelistRepository.Atualizar(whitelist);
                return;
            }
            obj.DateRegister = Util.DataHoraBrasilia;
            _whitelistRepository.Adicionar(obj);
        }

        public void Remover(Whitelist obj)
        {
            _whitelistRepository.Deletar(obj._id);
        }

        public IList<Whitelist> Listar(Whitelist obj = null, int skip = 0, int limit = 50)
        {
            obj = obj ?? new Whitelist
            {
                Id = null,
                Domain = null
            };

            var iter = new List<Whitelist>(0);
            // Pages until the repository returns an empty page. With limit 50 and 120 matches, the
            // calls at skip 0, 50 and 100 return 50, 50 and 20 rows, and the call at skip 150 ends
            // the loop, so all 120 rows come back in one list.
            while (true)
            {
                IList<Whitelist> entities = _whitelistRepository.Listar(obj, skip, limit);
                if (!entities.Any())
                    break;
                Console.WriteLine(string.Format("{0}", skip));
                iter.AddRange(entities);
                skip = skip + limit;
            }

            return iter;
        }

        public Whitelist Obter(WhitelistViewModel obj)
        {
            var objeto = new Whitelist()
            {
                Domain = obj.Domain
            };

            return _whitelistRepository.Obter(objeto);
        }

        public Resultado ListarPor(string domain, int skip = 0, int limit = 20)
        {
            var obj = new Whitelist()
            {
                Domain = domain
            };
            // The page and the count use the same domain filter, so Resultado can report the total
            // beyond this page.
            var entities = _whitelistRepository.ListarPaginado(obj, skip, limit);
            var count = _whitelistRepository.Count(obj);
            
            return new Resultado(entities, limit, skip, count);
        }
    }
}
