/*
 * Lists transaction logs from PostgreSQL within a date window and expands each log's stored JSON
 * into a name-to-string dictionary for display. Listar fills in missing dates and calls
 * PreencherLimit before querying, then converts the returned rows in place and wraps them with the
 * request's Limit and Offset.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class LogTransacaoService : ILogTransacaoService
    {

        private readonly ILogTransacaoRepository _logTransacaoRepository;

        public LogTransacaoService(ILogTransacaoRepository logTransacaoRepository)
        {
            _logTransacaoRepository = logTransacaoRepository;
        }

        public Resultado Listar(LogTransacaoViewModel request)
        {
            request.PreencherLimit(request.Limit);
            // A missing StartDate becomes exactly one day before the current Brasília time. For
            // example, a request made at 10:00 with no dates covers 10:00 the previous day through
            // 10:00 now.
            request.StartDate = request.StartDate.HasValue ? request.StartDate.Value : Util.DataHoraBrasilia.AddDays(-1);
            request.EndDate = request.EndDate.HasValue ? request.EndDate.Value : Util.DataHoraBrasilia;
            var logTransacaos = _logTransacaoRepository.Listar(request);

            // This changes the same item objects that are then handed to Resultado.
            this.ConverterJsonParaObjeto(logTransacaos);

            return new Resultado(logTransacaos, request.Limit, request.Offset);
        }

        #region Métodos privados

        private void ConverterJsonParaObjeto(IEnumerable<LogTransacaoPostgreSql> logTransacaos)
        {
            foreach (var item in logTransacaos)
            {
                if (!string.IsNullOrWhiteSpace(item.Transacao))
                {
                    // Any exception from parsing or adding is swallowed, so a bad entry leaves the
                    // item with whatever was added before the failure, and listing goes on.
                    try
                    {
                        // Newtonsoft returns a dynamic JSON object here, and iterating it yields
                        // properties that have a Name and a Value.
                        dynamic transacaos = JsonConvert.DeserializeObject(item.Transacao);

                        foreach (var transacao in transacaos)
                        {
                            // The dictionary is created only when the JSON has at least one
                            // property, so logs with empty or blank JSON keep ItemsTransacao as it
                            // was.
                            item.ItemsTransacao = item.ItemsTransacao ?? new Dictionary<string, object>(0);

                            if (transacao.Value != null)
                            {
                                // Each value is stored as its ToString text, so nested objects and
                                // arrays become JSON strings rather than objects.
                                item.ItemsTransacao.Add(transacao.Name, transacao.Value.ToString());
                            }
                        }
                    }
                    catch (System.Exception) { }
                }
            }
        }

        #endregion
    }
}
