/*
 * Wraps the MembroClienteLocal repository for listing, adding and removing rows, and builds a
 * per-year report from them. Relatorio pages through every row with Listar(limit, offset) and
 * deserializes each row's JSON Objeto into a MembroCliente. For each year from 2019 through the
 * current year it then counts members by Sex and averages the ages of those over 15. The other
 * methods pass straight to the repository and materialize results with ToList.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Newtonsoft.Json;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.ViewModels;
using System.Linq.Expressions;

namespace LordaVio.Shared.Domain.Services
{
    public class MembroClienteLocalService : IMembroClienteLocalService
    {
        private readonly IMembroClienteLocalRepository _membroClienteLocalRepository;
        public MembroClienteLocalService(IMembroClienteLocalRepository membroClienteLocalRepository)
        {
            _membroClienteLocalRepository = membroClienteLocalRepository;
        }

        public IList<MembroClienteLocal> Listar()
        {
            return _membroClienteLocalRepository.Listar().ToList();
        }

        public IList<MembroClienteLocal> Listar(int limit, int offset)
        {
            return _membroClienteLocalRepository.Listar(limit, offset).ToList();
        }

        /// <summary>
        /// Adds one entry per year from 2019 to DateTime.Now.Year inclusive, so if the current year
        /// is 2019 + n the report holds n + 1 entries.
        /// </summary>
        public RelatorioMembroClienteViewModel Relatorio()
        {
            var listaTempMembroClienteLocal = new List<MembroClienteLocal>();
            var offset = 0;
            var processarDuasMilVezes = true;
            var membrosClientes = new List<MembroCliente>();
            var travaMembrosClientes = new object();

            // Pages of 100000 are read until a page comes back empty, so the last query always
            // returns nothing.
            while (processarDuasMilVezes)
            {
                var obtemMembroClienteLocals = Listar(100000, offset).ToList();
                listaTempMembroClienteLocal.AddRange(obtemMembroClienteLocals);

                if (!obtemMembroClienteLocals.Any())
                    processarDuasMilVezes = false;

                offset += 100000;
            }

            // List is not thread-safe, so each Add runs under the lock; the order of
            // membrosClientes does not follow row order, and the grouping below does not rely on
            // it.
            System.Threading.Tasks.Parallel.ForEach(listaTempMembroClienteLocal, cl =>
            {
                var membroCliente = JsonConvert.DeserializeObject<MembroCliente>(cl.Objeto);
                lock (travaMembrosClientes)
                    membrosClientes.Add(membroCliente);
            });

            listaTempMembroClienteLocal.Distinct().ToList();

            var relatorio = new RelatorioMembroClienteViewModel();

            var anoAtual = DateTime.Now.Year;
            var anoInicial = anoAtual - 2019;
            // contagem starts equal to anoInicial and drops by one each pass, so
            // DateTime.Now.AddYears(-contagem).Year equals the report year 2019 + i on every
            // iteration.
            var contagem = anoAtual - 2019;
            for (int i = 0; i <= anoInicial; i++)
            {
                var porAno = membrosClientes.Where(x => x.DateRegister.Year == 2019 + i).ToList();
                var newRelatorio = new RelatorioMembroClienteDataViewModel
                {
                    Year = 2019 + i,
                    TotalSex = new List<RelatorioAnoViewModel>()
                };

                // Gives one TotalSex entry per distinct Sex value that year, counting members'
                // Document values.
                foreach (var anos in porAno.GroupBy(x => x.Sex, x => x.Document, (key, cliente) => new { cliente, key }).ToList())
                {
                    newRelatorio.TotalSex.Add(new RelatorioAnoViewModel
                    {
                        Sex = anos.key,
                        Total = anos.cliente.Count()
                    });
                }

                // Age is report year minus birth year, ignoring month and day. Members with no
                // Birthdate or born in 1900 or earlier are left out. Each group keeps age times
                // count so the average can be weighted.
                var maiOiresMenores = porAno.Where(x => x.Birthdate != null && x.Birthdate.Value.Year > 1900).GroupBy(x => DateTime.Now.AddYears(-contagem).Year - x.Birthdate.Value.Year, x => x.Document, (key, cliente) => new
                {
                    Idade = key,
                    SomaIdade = (key * cliente.Count()),
                    Total = cliente.Count()
                }).ToList();

                var totalClientes = maiOiresMenores.Where(x => x.Idade > 15).Sum(x => x.Total);
                // Only ages above 15 count. The sums are int, so the result truncates: ages 20, 20
                // and 31 give (40 + 31) / 3 = 23. With no one above 15 the average is 0, and no
                // division takes place.
                newRelatorio.AverageAge = totalClientes > 0 ? maiOiresMenores.Where(x => x.Idade > 15).Sum(x => x.SomaIdade) / totalClientes : 0;

                contagem--;

                relatorio.Relatorio.Add(newRelatorio);
            }

            return relatorio;
        }

        public IList<MembroClienteLocal> Listar(Guid membroPaiId)
        {
            return _membroClienteLocalRepository.Listar(membroPaiId).ToList();
        }

        public IList<MembroClienteLocal> Listar(string documento)
        {
            return _membroClienteLocalRepository.Listar(documento, false).ToList();
        }

        public IList<MembroClienteLocal> Listar(Guid membroPaiId, string documento)
        {
            return _membroClienteLocalRepository.Listar(membroPaiId, documento).ToList();
        }

        public void Adicionar(IEnumerable<MembroClienteLocal> objs)
        {
            _membroClienteLocalRepository.Adicionar(objs);
        }

        public void Adicionar(MembroClienteLocal obj)
        {
            // The single-item overload calls AdicionarOuAtualizar, while the list overload calls
            // Adicionar.
            _membroClienteLocalRepository.AdicionarOuAtualizar(obj);
        }

        public void Remover(MembroClienteLocal obj)
        {
            _membroClienteLocalRepository.Remover(obj);
        }
    }
}
