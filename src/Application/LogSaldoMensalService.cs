/*
 * Manages monthly balance email logs kept in MongoDB through ILogSaldoMensalRepository. Adicionar
 * requires StoreId, Html and AccountManager, and throws on the first one that is blank. Total
 * counts the documents matching a request. Listar pages with skip and limit, which default to 1
 * and 20 and are passed to the repository unchanged. Atualizar is a direct pass-through.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogSaldoMensalService : ILogSaldoMensalService
    {
        private readonly ILogSaldoMensalRepository _logSaldoMensalRepository;

        public LogSaldoMensalService(ILogSaldoMensalRepository logSaldoMensalRepository)
        {
            _logSaldoMensalRepository = logSaldoMensalRepository;
        }

        public long Total(LogSaldoMensal request)
        {
            return _logSaldoMensalRepository.Count(request);
        }

        public void Adicionar(LogSaldoMensal document)
        {
            // A fresh GUID string is set on every call, so any Id the caller supplied is replaced,
            // even when a check below then throws.
            document.Id = Guid.NewGuid().ToString();
            if (string.IsNullOrWhiteSpace(document.StoreId))
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.Html))
                throw new Exception("Informe o HTML do e-mail");

            if (string.IsNullOrWhiteSpace(document.AccountManager))
                throw new Exception("Informe o responsável pelo cadastro");

            _logSaldoMensalRepository.Adicionar(document);
        }

        public void Atualizar(LogSaldoMensal document)
        {
            _logSaldoMensalRepository.Atualizar(document);
        }

        public void Remover(LogSaldoMensal document)
        {
            // Deletion uses the document's _id field, not the Id set in Adicionar.
            _logSaldoMensalRepository.Deletar(document._id);
        }

        public IList<LogSaldoMensal> Listar(LogSaldoMensal log, int skip = 1, int limit = 20) => _logSaldoMensalRepository.Listar(log, skip, limit);
    }
}
