/*
 * Repository contract for MotorDePonto on IBaseSqlRepository<MotorDePonto>, where most queries
 * take a MotorDePonto instance as their filter. It mixes paged listings given long page and
 * page-size values, single-record lookups, a decimal Saldo query, history by parent member and a
 * string tipo, and both synchronous and Task-returning inserts.
 */
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IMotorDePontoRepository : IBaseSqlRepository<MotorDePonto>
    {
        IEnumerable<MotorDePonto> AcoesDiarias(DateTime dataFiltro);
        void ExecutarAntesDoDisparoDeEmailDeSaldo();
        /// <summary>
        /// Paging comes as explicit page and page-size longs; the next overload is the same call
        /// without the membroPaiId filter.
        /// </summary>
        IEnumerable<MotorDePonto> ListarParaMigracao(Guid membroPaiId, long pagina, long totalPorPagina);
        IEnumerable<MotorDePonto> ListarParaMigracao(long pagina, long totalPorPagina);
        IEnumerable<MotorDePonto> ListarTodosSemDetalhe(long pagina, long totalPorPagina, int tipo);
        MotorDePonto ObterPorChave(MotorDePonto request);
        IEnumerable<MotorDePonto> ListarClientesPorTipo(MotorDePonto request);
        IEnumerable<MotorDePonto> ListarTodos(long pagina, long totalPorPagina, int tipo);
        IEnumerable<MotorDePonto> ListarParaMigrar();
        void AprovarOuReprovar(MotorDePonto request);
        IEnumerable<MotorDePonto> ListarIndicacoesPendentes();
        MotorDePonto UltimaPontuacaoPor(MotorDePonto obj);
        IEnumerable<MotorDePonto> ListarPor(MotorDePonto request);
        IEnumerable<MotorDePonto> Listar(MotorDePonto request);
        Task AdicionarAsync(MotorDePonto request);
        /// <summary>
        /// The synchronous insert hands back an int, whereas AdicionarAsync yields no result.
        /// </summary>
        int Adicionar(MotorDePonto request);
        decimal Saldo(MotorDePonto request);
        IEnumerable<MotorDePonto> ListarPorMembroPaiId(MotorDePonto request);
        IEnumerable<MotorDePonto> ListarHistorico(Guid membroPaiId, string tipo);
        MotorDePonto ListarMembroSaldo(string cpf, Guid membroPaiId, Guid membroId, string cnpj);
        IEnumerable<MotorDePonto> ListarClientesInativosPorLoja(Guid membroPaiId);
    }
}
