/*
 * Declares RelatorioCliente operations: filtered or unfiltered listing by a Guid, removal of one
 * record, and adding either one record or a sequence.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IRelatorioClienteService
    {
        /// <summary>
        /// Every filter is a string that defaults to null, including pontosDe and pontosAte. pagina
        /// and totalPorPagina are strings defaulting to "1" and "10", so paging values arrive as
        /// text. A call passing only the Guid resolves to the single-parameter overload below,
        /// because C# prefers a candidate that needs no omitted optional arguments.
        /// </summary>
        IEnumerable<RelatorioCliente> Listar(Guid membroPaiId, 
                                            string nome = null, 
                                            string cpf = null, 
                                            string faixa = null, 
                                            string sexo = null, 
                                            string pontosAte = null, 
                                            string pontosDe = null,
                                            string status = null, 
                                            string email = null, 
                                            string periodo = null, 
                                            string pagina = "1", 
                                            string totalPorPagina = "10", 
                                            string ordem = null);

        IEnumerable<RelatorioCliente> Listar(Guid membroPaiId);

        /// <summary>
        /// Adicionar is overloaded for one RelatorioCliente or an IEnumerable of them.
        /// </summary>
        void Adicionar(IEnumerable<RelatorioCliente> obj);

        void Remover(RelatorioCliente obj);

        void Adicionar(RelatorioCliente obj);
    }
}
