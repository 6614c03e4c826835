/*
 * Keeps the list of blocked e-mail domains in a repository. Adding a domain that already exists
 * refreshes the stored entry instead of duplicating it. Reads return one domain, a full list
 * gathered page by page, or a single page with a total count.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class BlackListEmailService : IBlackListEmailService
    {
        private readonly IBlackListEmailRepository _blackListEmailRepository;

        public BlackListEmailService(IBlackListEmailRepository blackListEmailRepository)
        {
            _blackListEmailRepository = blackListEmailRepository;
        }

        public void Adicionar(BlackListEmail obj)
        {
            // The lookup lowercases the domain. When it is found, the stored entry gets fresh
            // register and change times and the caller's AccountManager, and the incoming object
            // is not stored.
            var objOriginal = _blackListEmailRepository.Obter(new BlackListEmail
            {
                Domain = obj.Domain.ToLowerCase()
            });

            if (objOriginal != null)
            {
                objOriginal.DateRegister = Util.DataHoraBrasilia;
                objOriginal.DataChange = Util.DataHoraBrasilia;
                objOriginal.AnswerChange = obj.AccountManager;
                _blackListEmailRepository.Atualizar(objOriginal);
                return;
            }


            obj.DateRegister = Util.DataHoraBrasilia;
            _blackListEmailRepository.Adicionar(obj);
        }
        
        public void Remover(BlackListEmail obj)
        {
            _blackListEmailRepository.Deletar(obj._id);
        }

        public IList<BlackListEmail> Listar(BlackListEmail obj = null, int skip = 0, int limit = 50)
        {
            // A null filter becomes an empty one with no Id and no Domain.
            obj = obj ?? new BlackListEmail { Id = null, Domain = null };
            List<BlackListEmail> lista = new List<BlackListEmail>(0);

            // Pages are fetched from skip in steps of limit until one comes back empty. With 120
            // matches and limit 50, the pages at 0, 50 and 100 return 50, 50 and 20 rows, and the
            // request at 150 ends the loop.
            while (true)
            {
                IList<BlackListEmail> dados = _blackListEmailRepository.Listar(obj, skip, limit);

                if (!dados.Any())
                    break;

                Console.WriteLine($"{skip}");
                lista.AddRange(dados);
                skip += limit;
            }

            return lista;
        }

        public BlackListEmail Obter(string domain)
        {
            // Unlike Adicionar, the domain is matched as given, without lowercasing.
            var obj = new BlackListEmail
            {
                Domain = domain
            };

            return _blackListEmailRepository.Obter(obj);
        }

        public Resultado ListarPor(string domain, int skip = 0, int limit = 20)
        {
            var obj = new BlackListEmail { Domain = domain };
            // The page and the total use the same filter, so Resultado gets the full match count
            // alongside the rows.
            var result = _blackListEmailRepository.ListarPaginado(obj, skip, limit);
            var count = _blackListEmailRepository.Count(obj);

            return new Resultado(result, count, limit, skip);
        }
    }
}
