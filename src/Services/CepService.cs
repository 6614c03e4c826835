/*
 * Reads and writes CEP records through the CEP repository: a full listing in batches, the distinct
 * states in a CEP range, a single lookup, and insertion with a timestamp and id.
 */
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.Common.Models;
using Newtonsoft.Json.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class CepService : ICepService
    {
        private readonly ICepRepository _cepRepository;
        public CepService(ICepRepository cepsRepository)
        {
            _cepRepository = cepsRepository;
        }

        public IList<Cep> Listar()
        {
            var cep = new Cep();
            var ceps = new List<Cep>();
            var find = false;
            // The paging value starts at 0 and grows by 1000 per batch of 1000; the loop ends on
            // the first empty batch, so the result holds every batch fetched before it.
            var paginaAtual = 0;
            do
            {
                var cepsModel = _cepRepository.Listar(cep, paginaAtual, 1000);
                Console.WriteLine(paginaAtual);
                paginaAtual = paginaAtual + 1000;
                find = cepsModel.Any();
                ceps.AddRange(cepsModel);
            } while (find);
            return ceps;
        }

        public IList<string> Listar(string cepInicio, string cepFim)
        {
            var cep = new Cep();
            cep.PreencherListarPorCeps(cepInicio, cepFim);
            var ceps = _cepRepository.Listar(cep);

            var listaEstado = new List<string>();
            // Keeps each state once, in the order first seen; for records in SP, SP, RJ the list
            // is SP, RJ.
            foreach (var item in ceps)
            {
                if (!listaEstado.Any(x => x == item.State))
                {
                    listaEstado.Add(item.State);
                }
            }

            return listaEstado.ToList();
        }

        public Cep Obter(string cep)
        {
            var filter = new Cep();
            filter?.PreencherListarPorCep(cep);
            var find = _cepRepository.Obter(filter);
            return find;
        }

        public void Adicionar(Cep document)
        {
            // A zero or negative ZipCode is rejected before anything is stored.
            if (document.ZipCode <= 0)
            {
                throw new Exception("Informe o CEP");
            }
            // The registration time is set in Brasília time, and the id is passed through
            // Util.ToId before insertion.
            document.DateRegister = Util.DataHoraBrasilia;
            document.Id = Util.ToId(document.Id);
            _cepRepository.Adicionar(document);
        }
    }
}
