/*
 * Wraps a client-report repository: adds, removals, migration and the unfiltered per-store list
 * are forwarded unchanged, while the filtered list is built here. Listar turns every filter
 * argument into a string, converts the page number into a row offset, splits the range argument
 * into numeric bounds and passes a dictionary of named string values to the repository. If a page
 * beyond the first returns nothing, the same query is sent again starting at offset zero, so
 * callers get the first page instead of an empty result.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Services
{
    public class RelatorioClienteService : IRelatorioClienteService
    {
        private readonly IRelatorioClienteRepository _relatorioClienteRepository;

        public RelatorioClienteService(IRelatorioClienteRepository relatorioClienteRepository)
        {
            _relatorioClienteRepository = relatorioClienteRepository;
        }

        public void Adicionar(RelatorioCliente obj)
        {
            _relatorioClienteRepository.Adicionar(obj);
        }

        public void Adicionar(IEnumerable<RelatorioCliente> obj)
        {
            _relatorioClienteRepository.Adicionar(obj);
        }

        public void Migrar()
        {
            _relatorioClienteRepository.Migrar();
        }

        public void Remover(RelatorioCliente obj)
        {
            _relatorioClienteRepository.Remover(obj);
        }

        /// <summary>
        /// All filters arrive as strings; pagina is a zero-based page number and totalPorPagina the
        /// page size, and both must hold integers once blanks are replaced by their defaults.
        /// </summary>
        public IEnumerable<RelatorioCliente> Listar(Guid membroPaiId, string nome = null, string cpf = null, string faixa = null, string sexo = null, string pontosAte = null, string pontosDe = null, string status = null, string email = null, string periodo = null, string pagina = "0", string totalPorPagina = "10", string ordem = null)
        {
            // Blank filters become "" so every dictionary value except Ordem is non-null; ordem is
            // never normalised and may reach the repository as null.
            nome = string.IsNullOrWhiteSpace(nome) ? "" : nome;
            // A non-blank CPF is passed through Util.ToReplaceCpfCnpj before filtering, and a
            // blank one stays "".
            cpf = string.IsNullOrWhiteSpace(cpf) ? "" : Util.ToReplaceCpfCnpj(cpf);
            faixa = string.IsNullOrWhiteSpace(faixa) ? "" : faixa;
            sexo = string.IsNullOrWhiteSpace(sexo) ? "" : sexo;
            pontosAte = string.IsNullOrWhiteSpace(pontosAte) ? "" : pontosAte;
            pontosDe = string.IsNullOrWhiteSpace(pontosDe) ? "" : pontosDe;
            status = string.IsNullOrWhiteSpace(status) ? "" : status;
            email = string.IsNullOrWhiteSpace(email) ? "" : email;
            periodo = string.IsNullOrWhiteSpace(periodo) ? "" : periodo;
            // Blank paging values fall back to the parameter defaults, page "0" and size "10",
            // because a caller may pass an explicit empty string.
            pagina = string.IsNullOrWhiteSpace(pagina) ? "0" : pagina;
            totalPorPagina = string.IsNullOrWhiteSpace(totalPorPagina) ? "10" : totalPorPagina;

            // int.Parse throws FormatException for non-numeric paging text, which ends the call
            // before any query runs.
            var pa = int.Parse(totalPorPagina);
            var pg = int.Parse(pagina);
            // The page number becomes a row offset: page "3" with size "10" gives 30, and pagina
            // now carries "30" instead of the page number.
            pg = pa * pg;
            pagina = pg.ToString();

            // The range is split on '-' and its smallest and largest numbers become the bounds, so
            // "18-25" and "25-18" both give 18 and 25, and "30" gives 30 and 30; a piece such as
            // the empty text after "18-" makes int.Parse throw. Without a range the bounds are 0
            // and 1000000.
            var faixaInicio = !string.IsNullOrWhiteSpace(faixa) ? faixa.Split('-').Min(int.Parse).ToString() : "0";
            var faixaFim = !string.IsNullOrWhiteSpace(faixa) ? faixa.Split('-').Max(int.Parse).ToString() : "1000000";

            // The raw range text is sent as Faixa together with its parsed bounds, and Data is the
            // current Util.DataHoraBrasilia time written as text in the yyyy-MM-dd HH:mm:ss form.
            var filtro = new Dictionary<string, string>
            {
                { "MembroPaiId", membroPaiId.ToString() },
                { "Nome", nome },
                { "Cpf", cpf },
                { "Faixa", faixa },
                { "Sexo", sexo },
                { "PontosAte", pontosAte },
                { "PontosDe", pontosDe },
                { "Status", status },
                { "Email", email },
                { "Periodo", periodo },
                { "Data", Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss") },
                { "FaixaInicio", faixaInicio },
                { "FaixaFim", faixaFim },
                { "Ordem", ordem },
                { "Pagina", pagina },
                { "TotalPorPagina", totalPorPagina }
            };

            var clientes = _relatorioClienteRepository.Listar(filtro);

            // The retry runs only when the offset is above zero, so an empty first page is
            // returned as it is and the method queries the repository at most twice.
            if (!clientes.Any() && pg > 0)
            {
                pagina = "0";

                // The dictionary is rebuilt with the same filters except Pagina, now "0", and a
                // fresh Data value.
                filtro = new Dictionary<string, string>
                {
                    { "MembroPaiId", membroPaiId.ToString() },
                    { "Nome", nome },
                    { "Cpf", cpf },
                    { "Faixa", faixa },
                    { "Sexo", sexo },
                    { "PontosAte", pontosAte },
                    { "PontosDe", pontosDe },
                    { "Status", status },
                    { "Email", email },
                    { "Periodo", periodo },
                    { "Data", Util.DataHoraBrasilia.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "FaixaInicio", faixaInicio },
                    { "FaixaFim", faixaFim },
                    { "Ordem", ordem },
                    { "Pagina", pagina },
                    { "TotalPorPagina", totalPorPagina }
                };

                clientes = _relatorioClienteRepository.Listar(filtro);
            }

            return clientes;
        }

        public IEnumerable<RelatorioCliente> Listar(Guid membroPaiId)
        {
            return _relatorioClienteRepository.Listar(membroPaiId);
        }
    }
}
