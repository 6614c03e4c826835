/*
 * Validates and stores per-store log records that carry an e-mail's HTML, handing all persistence
 * to the injected repository. Adicionar checks required fields before inserting; Atualizar loads
 * the stored record and copies only the send-result fields onto it before saving.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogBemVindoService : ILogBemVindoService
    {
        private readonly ILogBemVindoRepository _logBemVindoRepository;

        public LogBemVindoService(ILogBemVindoRepository logBemVindoRepository)
        {
            _logBemVindoRepository = logBemVindoRepository;
        }

        public void Adicionar(LogBemVindo document)
        {
            // Checks run in this order, so a record missing several fields reports only the first
            // failure.
            if (string.IsNullOrWhiteSpace(document.StoreId))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.Html))
                throw new Exception("Informe o HTML do e-mail");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            _logBemVindoRepository.Adicionar(document);
        }

        public void Atualizar(LogBemVindo document)
        {
            // The lookup uses a new probe with the caller's Id and StoreId and Send forced to
            // false, not the caller's Send value.
            var logBemVindo = _logBemVindoRepository.Obter(new LogBemVindo { Id = document.Id, Send = false, StoreId = document.StoreId });

            if (logBemVindo == null)
                throw new Exception("Registro não encontrado.");

            // Other stored fields, such as Html, keep their loaded values.
            logBemVindo.MessageId = document.MessageId;
            logBemVindo.Send = document.Send;
            logBemVindo.AnswerChange = document.AnswerChange;
            // The change time comes from the helper, never from the caller.
            logBemVindo.DataChange = Util.DataHoraBrasilia;

            _logBemVindoRepository.Atualizar(logBemVindo);
        }

        /// <summary>
        /// Paging is passed through unchecked; skip defaults to 1.
        /// </summary>
        public IList<LogBemVindo> Listar(LogBemVindo logBemVindo, int skip = 1, int limit = 20) => _logBemVindoRepository.Listar(logBemVindo, skip, limit);
    }
}
