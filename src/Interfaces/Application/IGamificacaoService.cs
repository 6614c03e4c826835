/*
 * Contract for GamificacaoPostgreSql records, with nearly every member driven by a
 * GamificacaoViewModel. It covers migration, scoring, approval, add, single lookup, plain and
 * to-score listings, and a ListarPor wrapped in Resultado.
 */
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IGamificacaoService
    {
        void Migrar(GamificacaoViewModel obj);
        void Pontuar(GamificacaoViewModel obj);
        void Aprovar(GamificacaoViewModel obj);
        IEnumerable<GamificacaoPostgreSql> ListarParaPontuar(GamificacaoViewModel obj);
        IEnumerable<GamificacaoPostgreSql> Listar(GamificacaoViewModel obj);
        /// <summary>
        /// Unlike the other listings, this one takes explicit arguments instead of the view model:
        /// a membroPaiId, a TipoGamificacao, and long offset and limit for paging.
        /// </summary>
        IEnumerable<GamificacaoPostgreSql> ListarParaRelatorio(Guid membroPaiId, SettingsEnum.TipoGamificacao tipo, long offset, long limit);
        GamificacaoPostgreSql Obter(GamificacaoViewModel obj);
        void Adicionar(GamificacaoViewModel obj);
        Resultado ListarPor(GamificacaoViewModel obj);
    }
}
