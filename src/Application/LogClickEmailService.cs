/*
 * Validates and stores email click log entries in PostgreSQL, and reads them back as paged results
 * or as per-number views. AdicionarAsync checks store, type and the responsible user in that order
 * and throws on the first one missing. ListarPor reshapes the document filter before querying,
 * while Listar and ListarNumeros pass the filter to the repository unchanged.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Application
{
    /// <summary>
    /// Implementação de LogClickEmailService
    /// </summary>
    public class LogClickEmailService : ILogClickEmailService
    {
        private readonly ILogClickEmailRepository _logClickEmailRepository;

        public LogClickEmailService(ILogClickEmailRepository logClickEmailRepository)
        {
            _logClickEmailRepository = logClickEmailRepository;
        }

        public async Task AdicionarAsync(LogClickEmailPostgreSql document)
        {
            // A MembroPaiId equal to its type's default means no store was resolved, so the entry
            // is rejected before the other checks run.
            if (document.MembroPaiId == default)
                throw new Exception("Desculpe nenhuma loja encontrada, contate o suporte.");

            if (string.IsNullOrWhiteSpace(document.Tipo))
                throw new Exception("Informe o tipo");

            if (string.IsNullOrWhiteSpace(document.ResponsavelCadastro))
                throw new Exception("Informe o responsável pelo cadastro");

            // Tipo is stored lower-cased, so inputs such as "Click" and "click" are saved with the
            // same value.
            document.Tipo = Util.ToLowerCase(document.Tipo);

            await _logClickEmailRepository.AdicionarAsync(document);
        }

        public Resultado ListarPor(LogClickEmailPostgreSql obj)
        {
            // Documento is rewritten by Util.ToReplaceCpfCnpj before the query, so the filter uses
            // that form rather than the caller's raw text.
            obj.Documento = Util.ToReplaceCpfCnpj(obj.Documento);
            // The Resultado gets the filter's Limit and Offset but no total count.
            return new Resultado(_logClickEmailRepository.ListarPor(obj), obj.Limit, obj.Offset);
        }

        public IEnumerable<LogClickEmailPostgreSql> Listar(LogClickEmailPostgreSql log) => _logClickEmailRepository.Listar(log);

        public IEnumerable<LogClickEmailViewModel> ListarNumeros(LogClickEmailPostgreSql obj) => _logClickEmailRepository.ListarNumeros(obj);
    }
}
