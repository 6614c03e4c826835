/*
 * Forwards each partner-group call unchanged to the injected repository. The
 * GrupoParceiroPostgreSql argument acts as the record to add or as the filter for listing and
 * single lookups, and results are returned exactly as the repository gives them.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class GrupoParceiroService : IGrupoParceiroService
    {
        private readonly IGrupoParceiroRepository _grupoParceiroRepository;

        /// <summary>
        /// The constructor only stores the repository, and every method depends on it.
        /// </summary>
        public GrupoParceiroService(IGrupoParceiroRepository grupoParceiroRepository)
        {
            _grupoParceiroRepository = grupoParceiroRepository;
        }

        public void Adicionar(GrupoParceiroPostgreSql obj)
        {
            _grupoParceiroRepository.Adicionar(obj);
        }

        public IEnumerable<GrupoParceiroPostgreSql> Listar(GrupoParceiroPostgreSql sql)
        {
            return _grupoParceiroRepository.Listar(sql);
        }

        public GrupoParceiroPostgreSql Obter(GrupoParceiroPostgreSql sql)
        {
            return _grupoParceiroRepository.Obter(sql);
        }
    }
}
