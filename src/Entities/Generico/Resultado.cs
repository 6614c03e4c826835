/*
 * Wraps one page of query results together with its paging numbers, so many different row types
 * can be returned in a single shape. Every constructor does the same five things: it sets Total,
 * counts the rows into Returned, copies Offset and Limit, and stores the sequence in Items as
 * object. The overloads differ only in row type and in where Total comes from. It is either read
 * from the first row's TotalRegistros (or TotalRecords), or taken from an explicit total argument.
 * A null sequence is accepted and gives Returned 0, and also Total 0 in the first style.
 */
using LordaVio.Shared.Domain.Entities.Mongo;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Entities.Generico
{
    public class Resultado
    {
        /// <summary>
        /// Total is read from the first row's TotalRegistros, so that row must carry the overall
        /// count. For example, 3 rows whose first has TotalRegistros 57, with offset 20 and limit
        /// 10, give Total 57 and Returned 3. An empty or null sequence gives Total 0.
        /// </summary>
        public Resultado(IEnumerable<LogTransacaoPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            // Count() is a second pass over obj, separate from the FirstOrDefault() call above, so
            // a lazily evaluated sequence is enumerated twice.
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<GamificacaoPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        /// <summary>
        /// Takes the same row type as the overload above. This one is chosen by the extra total
        /// argument, which is used as given instead of reading TotalRegistros.
        /// </summary>
        public Resultado(IEnumerable<GamificacaoPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<MembroIndicacaoPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<LogTicket> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<BlackListEmail> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        /// <summary>
        /// In this overload and the two after it, total is the last argument, after limit and
        /// offset, while the other explicit-total overloads take it first. Because all three are
        /// long, a call with the order swapped still compiles and puts the values into the wrong
        /// properties.
        /// </summary>
        public Resultado(IEnumerable<MembroCliente> obj, long limit, long offset, long total)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<Whitelist> obj, long limit, long offset, long total)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<MembroClienteRemovido> obj, long limit, long offset, long total)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<QuizRespostaPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<QuizRespostaPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<PremioAprovarPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<MotorDePontoPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }

        public Resultado(IEnumerable<MotorDePontoPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<PremioAprovarPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<LojaPostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<PremioCupomLogPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<PremioPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        /// <summary>
        /// Takes an IList rather than an IEnumerable and reads TotalRecords, the view model's field
        /// for the total. A null list still gives 0 for both counts.
        /// </summary>
        public Resultado(IList<MotorDePontoViewModel> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRecords ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        /// <summary>
        /// An IList of MotorDePontoViewModel can reach either overload. Passing three longs selects
        /// this explicit-total form, and passing two selects the one above.
        /// </summary>
        public Resultado(IEnumerable<MotorDePontoViewModel> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<LogClickEmailPostgreSql> obj, long limit, long offset)
        {
            Total = obj?.FirstOrDefault()?.TotalRegistros ?? 0;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<MembroClientePostgreSql> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }
        public Resultado(IEnumerable<HistoricoAssinaturaViewModel> obj, long total, long limit, long offset)
        {
            Total = total;
            Returned = obj?.Count() ?? 0;
            Offset = offset;
            Limit = limit;
            Items = obj;
        }

        public long Total { get; set; }
        public long Limit { get; set; }
        public long Offset { get; set; }
        public long Returned { get; set; }
        /// <summary>
        /// Typed as object so that any of the row sequences fits, which means readers must cast it
        /// back to the right collection type. It holds the same reference that was passed in, so it
        /// is null when obj was null.
        /// </summary>
        public object Items { get; set; }
    }
}
