/*
 * Stores and reads general configuration documents in a Mongo repository, addressed by a key.
 * Every path runs the key through PreencherChave, or PreencherChavePesquisa for listing, before
 * touching the repository, so writes and lookups build the key the same way.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Validations;

namespace LordaVio.Shared.Domain.Application
{
    public class ConfiguracaoGeralService : BaseService, IConfiguracaoGeralService
    {
        private readonly IConfiguracaoGeralRepository _configuracaoGeralRepository;
        
        public ConfiguracaoGeralService
        (
            IConfiguracaoGeralRepository configuracaoGeralRepository
        )
        {
            _configuracaoGeralRepository = configuracaoGeralRepository;
        }

        public void Adicionar(ConfiguracaoGeral document)
        {
            ConfiguracaoGeralValidation.Validar(document);
            // The document's own Chave is passed back through PreencherChave after validation;
            // then a new GUID string becomes its Id and DateRegister is stamped with the current
            // Brasília time.
            document.PreencherChave(document.Chave);
            document.Id = Guid.NewGuid().ToString();
            document.DateRegister = Util.DataHoraBrasilia;
            _configuracaoGeralRepository.Adicionar(document);
        }

        public void Atualizar(ConfiguracaoGeral document)
        {
            ConfiguracaoGeralValidation.Validar(document);
            document.PreencherChave(document.Chave);
            // The stored document is reloaded by key, and only Valor, DataChange and AnswerChange
            // are changed on it; any other field the caller set on document is not written.
            ConfiguracaoGeral newDocument = Obter(document.Chave);
            newDocument.DataChange = Util.DataHoraBrasilia;
            newDocument.AnswerChange = document.AccountManager;
            newDocument.Valor = document.Valor;
            _configuracaoGeralRepository.Atualizar(newDocument);
        }
        
        public ConfiguracaoGeral Obter(string chave)
        {
            var filter = new ConfiguracaoGeral();
            filter.PreencherChave(chave);
            return _configuracaoGeralRepository.Obter(filter);
        }

        public IList<ConfiguracaoGeral> Listar(string chave = null)
        {
            var filter = new ConfiguracaoGeral();
            // chave defaults to null, and it goes through PreencherChavePesquisa rather than the
            // PreencherChave used by Obter.
            filter.PreencherChavePesquisa(chave);
            return _configuracaoGeralRepository.Listar(filter);
        }
    }
}
