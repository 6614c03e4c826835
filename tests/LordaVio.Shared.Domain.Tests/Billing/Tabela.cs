/*
 * Keeps rows as JSON text, so a row is serialized when written and deserialized on every read;
 * changing an object after writing it, or one returned by a read, leaves the table alone until
 * Gravar is called again. Financeiro and Pagamentos build Moq repositories whose methods all go
 * through one table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Moq;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    /// <summary>
    /// The rows a caller's repository keeps, as a database keeps them: a write replaces the row with the same key,
    /// and each read gives a copy.
    /// </summary>
    internal sealed class Tabela<T> where T : class
    {
        /// <summary>
        /// Compared with object.Equals, so boxed value keys match by value.
        /// </summary>
        private readonly Func<T, object> _chave;
        /// <summary>
        /// Also the lock object for all access.
        /// </summary>
        private readonly List<string> _linhas = new List<string>();

        public Tabela(Func<T, object> chave)
        {
            _chave = chave;
        }

        /// <summary>
        /// Deserializes every stored row to find matches, then appends, so a replaced row moves to
        /// the end. Rows whose key is null all match one another. Returns the argument itself, not
        /// a copy.
        /// </summary>
        public T Gravar(T linha)
        {
            lock (_linhas)
            {
                _linhas.RemoveAll(x => Equals(_chave(JsonConvert.DeserializeObject<T>(x)), _chave(linha)));
                _linhas.Add(JsonConvert.SerializeObject(linha));
            }
            return linha;
        }

        /// <summary>
        /// Returns new objects on each call, in write order.
        /// </summary>
        public List<T> Todas()
        {
            lock (_linhas)
                return _linhas.Select(JsonConvert.DeserializeObject<T>).ToList();
        }

        /// <summary>
        /// First match, or null when none.
        /// </summary>
        public T Ler(Func<T, bool> filtro) => Todas().FirstOrDefault(filtro);

        /// <summary>The shop's financial data (one row per shop) behind the caller's ILojaDadosFinanceiroRepository.</summary>
        public static Mock<ILojaDadosFinanceiroRepository> Financeiro(Tabela<LojaDadosFinanceiroPostgreSql> lojas)
        {
            var repositorio = new Mock<ILojaDadosFinanceiroRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<LojaDadosFinanceiroPostgreSql>())).Callback<LojaDadosFinanceiroPostgreSql>(x => lojas.Gravar(x));
            repositorio.Setup(x => x.AtualizarAssinaturas(It.IsAny<LojaDadosFinanceiroPostgreSql>())).Callback<LojaDadosFinanceiroPostgreSql>(x => lojas.Gravar(x));
            repositorio.Setup(x => x.Obter(It.IsAny<LojaDadosFinanceiroPostgreSql>())).Returns<LojaDadosFinanceiroPostgreSql>(f => lojas.Ler(x => x.MembroPaiId == f.MembroPaiId));
            repositorio.Setup(x => x.ObterPor(It.IsAny<string>())).Returns<string>(id => lojas.Ler(x => x.AssinaturaId == id));
            // Copies only DataValidade onto the stored row and writes it back; an unknown shop is
            // ignored.
            repositorio.Setup(x => x.AtualizarDataValidade(It.IsAny<LojaDadosFinanceiroPostgreSql>())).Callback<LojaDadosFinanceiroPostgreSql>(f =>
            {
                var loja = lojas.Ler(x => x.MembroPaiId == f.MembroPaiId);
                if (loja != null)
                {
                    loja.DataValidade = f.DataValidade;
                    lojas.Gravar(loja);
                }
            });
            return repositorio;
        }

        /// <summary>The payment history (one row per shop's subscription, by its key) behind the caller's IHistoricoPagamentoRepository.</summary>
        public static Mock<IHistoricoPagamentoRepository> Pagamentos(Tabela<HistoricoPagamentoPostgreSql> historico)
        {
            var repositorio = new Mock<IHistoricoPagamentoRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<HistoricoPagamentoPostgreSql>())).Callback<HistoricoPagamentoPostgreSql>(x => historico.Gravar(x));
            repositorio.Setup(x => x.Atualizar(It.IsAny<HistoricoPagamentoPostgreSql>())).Callback<HistoricoPagamentoPostgreSql>(x => historico.Gravar(x));
            repositorio.Setup(x => x.Obter(It.IsAny<HistoricoPagamentoPostgreSql>())).Returns<HistoricoPagamentoPostgreSql>(f => historico.Ler(x => x.Chave == f.Chave));
            // Ignores every filter field but Offset and Limit, paging over rows in write order.
            repositorio.Setup(x => x.Listar(It.IsAny<HistoricoPagamentoPostgreSql>())).Returns<HistoricoPagamentoPostgreSql>(f => historico.Todas().Skip((int)f.Offset).Take((int)f.Limit).ToList());
            return repositorio;
        }
    }
}
