/*
 * Contract for Configuracao settings: add, update, lookup by membroPaiId or for login, and
 * listings for import by an int tipo.
 */
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Interfaces.Repositories.Sql
{
    public interface IConfiguracaoRepository
    {
        void Atualizar(Configuracao obj);
        void Adicionar(Configuracao obj);
        Configuracao ObterPorMembroPaiId(Guid membroPaiId);
        object ListarConfiguracoesParaImportacaoPor(int tipo);
        object ListarConfiguracoesParaImportacao(Guid grupoParceiroId, int tipo);
        /// <summary>
        /// Returns an IQueryable of Guid-to-long pairs, so callers can compose more LINQ before it
        /// is enumerated. The other two import overloads return object.
        /// </summary>
        IQueryable<KeyValuePair<Guid, long>> ListarConfiguracoesParaImportacao(int tipo);
        Configuracao ObterParaLogin(Guid membroPaiId);
    }
}
