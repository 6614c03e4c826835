/*
 * Authenticates a store login for the application identified by Aplicativo. The repository looks
 * up the store from the request, then two validations run in turn: one rejects a missing or
 * inactive store, the other a store whose profile lacks access. Each rejection is an
 * UnauthorizedAccessException.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Enums;
using System;

namespace LordaVio.Shared.Domain.Application.Autenticar
{
    public class GiraLeadService : ILojaAplicativoService
    {
        #region propriedades

        private readonly ILojaRepository _lojaPostgreSqlRepository;

        public GiraLeadService(ILojaRepository lojaPostgreSqlRepository)
        {
            this._lojaPostgreSqlRepository = lojaPostgreSqlRepository;
        }

        /// <summary>
        /// Fixed identifier this service reports as its application, taken from the settings enum.
        /// </summary>
        public int Aplicativo { get { return (int)SettingsEnum.Aplicativo.GiraLead; } }

        #endregion propriedades

        #region métodos

        public LojaPostgreSql Login(LojaPostgreSql lojaRequest)
        {
            var loja = this._lojaPostgreSqlRepository.Login(lojaRequest);

            if (!LojaPostgreSqlValidation.LojaValidaPostgreSql(loja))
            {
                throw new UnauthorizedAccessException("Loja não encontrada ou inativa");
            }

            // Runs only after the store check passes, so the profile validation only sees a store
            // that passed LojaValidaPostgreSql.
            if (!LojaPostgreSqlValidation.ValidarPerfilLojaPostgreSql(loja))
            {
                throw new UnauthorizedAccessException("Seu perfil de usuário não tem acesso");
            }

            return loja;
        }

        #endregion métodos
    }
}
