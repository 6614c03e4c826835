/*
 * Passes a LojaDetalheParceiroPostgreSql entity to its repository's AdicionarOuAtualizar without
 * checks of its own. A PostgresException is rethrown through ToException with the localizers
 * inherited from BaseService, and any other exception through the parameterless ToException.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Npgsql;
using System;

namespace LordaVio.Shared.Domain.Application
{
    public class LojaDetalheParceiroService : BaseService, ILojaDetalheParceiroService
    {
        private readonly ILojaDetalheParceiroRepository _lojaDetalheParceiroRepository;

        public LojaDetalheParceiroService(ILojaDetalheParceiroRepository lojaDetalheParceiroRepository)
        {
            _lojaDetalheParceiroRepository = lojaDetalheParceiroRepository;
        }

        public void AdicionarOuAtualizar(LojaDetalheParceiroPostgreSql obj)
        {
            try
            {
                _lojaDetalheParceiroRepository.AdicionarOuAtualizar(obj);
            }
            catch (PostgresException Ex)
            {
                // C# requires this more specific catch to come before the general Exception catch.
                throw Ex.ToException(_localizers);
            }
            catch (Exception Ex)
            {
                throw Ex.ToException();
            }
        }
    }
}
