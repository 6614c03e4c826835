/*
 * Wraps IMotorDePontoDisparoAniversarioRepository for MotorDePontoDisparoAniversarioPostgreSql
 * records: listing, adding and three update operations. Each operation maps one-to-one to the
 * repository method of the same name. Writes are passed straight through, and only their
 * exceptions are reshaped: a PostgresException goes through ToException with the localizers
 * inherited from BaseService, and anything else through the parameterless ToException. No
 * validation, and no order between calls, is enforced here.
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
    public class MotorDePontoDisparoAniversarioService : BaseService, IMotorDePontoDisparoAniversarioService
    {
        private readonly IMotorDePontoDisparoAniversarioRepository _motorDePontoDisparoAniversarioRepository;

        public MotorDePontoDisparoAniversarioService(IMotorDePontoDisparoAniversarioRepository motorDePontoDisparoAniversarioRepository)
        {
            _motorDePontoDisparoAniversarioRepository = motorDePontoDisparoAniversarioRepository;
        }

        /// <summary>
        /// The whole entity is handed over; which columns change is decided by the repository.
        /// </summary>
        public void AtualizarEnviadoEmail(MotorDePontoDisparoAniversarioPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoAniversarioRepository.AtualizarEnviadoEmail(motor);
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
        /// Same pass-through and error conversion as AtualizarEnviadoEmail, with its own repository
        /// call.
        /// </summary>
        public void AtualizarEnviadoFila(MotorDePontoDisparoAniversarioPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoAniversarioRepository.AtualizarEnviadoFila(motor);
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

        public void AtualizarObservacao(MotorDePontoDisparoAniversarioPostgreSql motor)
        {
            try
            {
                _motorDePontoDisparoAniversarioRepository.AtualizarObservacao(motor);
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
        /// Unlike the writes, Listar has no try/catch, so its errors reach the caller unconverted.
        /// The filter object is passed on unchanged.
        /// </summary>
        public IEnumerable<MotorDePontoDisparoAniversarioPostgreSql> Listar(MotorDePontoDisparoAniversarioPostgreSql motor)
        {
            return _motorDePontoDisparoAniversarioRepository.Listar(motor);
        }

        /// <summary>
        /// A database rejection of the insert arrives as PostgresException and gets the localized
        /// conversion.
        /// </summary>
        public void Adicionar(MotorDePontoDisparoAniversarioPostgreSql request)
        {
            try
            {
                _motorDePontoDisparoAniversarioRepository.Adicionar(request);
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
