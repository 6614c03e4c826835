/*
 * Wraps IMotorDePontoDisparoBemVindoRepository for MotorDePontoDisparoBemVindoPostgreSql records:
 * listing, adding and three update operations. Each operation maps one-to-one to the repository
 * method of the same name. Writes go straight to the repository, and only their exceptions are
 * reshaped: a PostgresException goes through ToException with the localizers inherited from
 * BaseService, and anything else through the parameterless ToException. Nothing here validates
 * input or orders the calls.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Npgsql;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class MotorDePontoDisparoBemVindoService : BaseService, IMotorDePontoDisparoBemVindoService
    {
        private readonly IMotorDePontoDisparoBemVindoRepository _motorDePontoDisparoBemVindoRepository;

        public MotorDePontoDisparoBemVindoService(IMotorDePontoDisparoBemVindoRepository motorDePontoDisparoBemVindoRepository)
        {
            _motorDePontoDisparoBemVindoRepository = motorDePontoDisparoBemVindoRepository;
        }

        /// <summary>
        /// The whole entity is passed on; which fields change is up to the repository.
        /// </summary>
        public void AtualizarEnviadoEmail(MotorDePontoDisparoBemVindoPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoBemVindoRepository.AtualizarEnviadoEmail(motor);
            }
            catch (PostgresException Ex)
            {
                throw Ex.ToException(_localizers);
            }
            catch (Exception Ex)
            {
                throw Ex.ToException();
            }
        }

        public void AtualizarEnviadoFila(MotorDePontoDisparoBemVindoPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoBemVindoRepository.AtualizarEnviadoFila(motor);
            }
            catch (PostgresException Ex)
            {
                throw Ex.ToException(_localizers);
            }
            catch (Exception Ex)
            {
                throw Ex.ToException();
            }
        }

        /// <summary>
        /// Same pattern again: one repository call, with errors converted by type.
        /// </summary>
        public void AtualizarObservacao(MotorDePontoDisparoBemVindoPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoBemVindoRepository.AtualizarObservacao(motor);
            }
            catch (PostgresException Ex)
            {
                throw Ex.ToException(_localizers);
            }
            catch (Exception Ex)
            {
                throw Ex.ToException();
            }
        }

        /// <summary>
        /// Listar has no try/catch, so errors from this read reach the caller unconverted.
        /// </summary>
        public IEnumerable<MotorDePontoDisparoBemVindoPostgreSql> Listar(MotorDePontoDisparoBemVindoPostgreSql motor)
        {
            return _motorDePontoDisparoBemVindoRepository.Listar(motor);
        }

        /// <summary>
        /// A database rejection of the insert arrives as PostgresException and is converted with
        /// the localizers.
        /// </summary>
        public void Adicionar(MotorDePontoDisparoBemVindoPostgreSql request)
        {
            try
            {
                _motorDePontoDisparoBemVindoRepository.Adicionar(request);
            }
            catch (PostgresException Ex)
            {
                throw Ex.ToException(_localizers);
            }
            catch (Exception Ex)
            {
                throw Ex.ToException();
            }
        }
    }
}
