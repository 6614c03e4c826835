/*
 * Authenticates a store for the loyalty application against two backends: one Login overload uses
 * the SQL Server store entity and adds login configuration to it, the other uses the PostgreSQL
 * entity and can first log in an internal user. Both overloads reject a missing or inactive store
 * and then a store whose profile fails validation, throwing UnauthorizedAccessException, before
 * they return the entity the repository produced.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using LojaEntitie = LordaVio.Shared.Domain.Entities.Loja;
using LojaPostgreSqlEntitie = LordaVio.Shared.Domain.Entities.PostgreSql.LojaPostgreSql;
using UsuarioInternoPostgreSqlEntitie = LordaVio.Shared.Domain.Entities.PostgreSql.UsuarioInternoPostgreSql;


namespace LordaVio.Shared.Domain.Services
{
    public class FidelidadeService : BaseService, ILojaAplicativoService
    {
        private readonly LordaVio.Shared.Domain.Interfaces.Repositories.Sql.ILojaRepository _lojaRepository;
        private readonly LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository _lojaPostgreSqlRepository;
        private readonly ILojaDetalheRepository _lojaDetalheRepository;
        private readonly IConfiguracaoRepository _configuracaoRepository;
        private readonly IUsuarioInternoService _usuarioInternoService;

        public FidelidadeService(
            LordaVio.Shared.Domain.Interfaces.Repositories.Sql.ILojaRepository lojaRepository,
            IUsuarioInternoService usuarioInternoService,
            ILojaDetalheRepository lojaDetalheRepository,
            LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository lojaPostgreSqlRepository,
            IConfiguracaoRepository configuracaoRepository)
        {
            _usuarioInternoService = usuarioInternoService;
            _lojaRepository = lojaRepository;
            _lojaPostgreSqlRepository = lojaPostgreSqlRepository;
            _configuracaoRepository = configuracaoRepository;
            _lojaDetalheRepository = lojaDetalheRepository;
        }

        /// <summary>
        /// Application identifier exposed through ILojaAplicativoService, the enum member cast to
        /// its int value.
        /// </summary>
        public int Aplicativo => (int)LordaVio.Shared.Packages.Common.Enums.SettingsEnum.Aplicativos.Fidelidade;

        public LojaEntitie Login(LojaEntitie lojaRequest)
        {
            // The credential check happens inside the repository; a null or non-matching result is
            // left for LojaValidation to reject below.
            LojaEntitie lojaResult = _lojaRepository.Login(lojaRequest);

            if (!LojaValidation.LojaValida(lojaResult))
            {
                throw new UnauthorizedAccessException("Loja não encontrada ou inativa");
            }
            if (!LojaValidation.ValidarPerfilLoja(lojaResult))
            {
                throw new UnauthorizedAccessException("Seu perfil de usuário não tem acesso");
            }

            // Configuration is looked up only after both validations pass, so a rejected login
            // never reaches this query.
            var lojaConfiguracao = _configuracaoRepository.ObterParaLogin(lojaResult.Id);

            // A store without configuration is still returned, with its appearance and cashback
            // fields as the repository left them.
            if (lojaConfiguracao != null)
            {
                lojaResult.Url = lojaConfiguracao.Url;
                lojaResult.BackgroundClient = lojaConfiguracao.BackgroundClient;
                lojaResult.Color = lojaConfiguracao.Color;
                lojaResult.InformarValor = lojaConfiguracao.InformarValor;
                lojaResult.CashBack = lojaConfiguracao.CashBack;
                lojaResult.Logo = lojaConfiguracao.Logo;
            }

            return lojaResult;
        }

        public LojaPostgreSqlEntitie Login(LojaPostgreSqlEntitie lojaRequest)
        {
            UsuarioInternoPostgreSqlEntitie usuarioResult = null;
            // The inherited UsuarioInterno check on the submitted user string chooses the flow:
            // internal user credentials plus a store looked up by Id, or the store's own
            // credentials.
            bool navegarParaUsuarioInterno = UsuarioInterno(lojaRequest.Usuario);

            if (navegarParaUsuarioInterno)
            {
                usuarioResult = _usuarioInternoService.Login(new UsuarioInternoPostgreSqlEntitie()
                {
                    Email = lojaRequest.Usuario,
                    Senha = lojaRequest.Senha,
                    Ativo = lojaRequest.Ativo
                });
            }

            LojaPostgreSqlEntitie lojaResult = null;

            // A failed internal user login throws a plain Exception, not
            // UnauthorizedAccessException, so callers that catch only the latter will not catch
            // this case.
            if (navegarParaUsuarioInterno && usuarioResult == null) {
                throw new Exception("Nenhum usuário encontrado.");
            }

            if (navegarParaUsuarioInterno)
            {
                // In the internal flow the store comes from the Id carried in the request, not
                // from the credentials, so the request must carry a valid store Id.
                lojaResult = _lojaPostgreSqlRepository.ObterPorId(new LojaPostgreSqlEntitie() { Id = lojaRequest.Id });
            }
            else
            {
                lojaResult = _lojaPostgreSqlRepository.Login(lojaRequest);
            }
           
            // Both flows go through the same inactive and profile checks, whichever repository
            // call produced lojaResult.
            if (!LojaPostgreSqlValidation.LojaValidaPostgreSql(lojaResult))
            {
                throw new UnauthorizedAccessException("Loja não encontrada ou inativa");
            }

            if (!LojaPostgreSqlValidation.ValidarPerfilLojaPostgreSql(lojaResult))
            {
                throw new UnauthorizedAccessException("Seu perfil de usuário não tem acesso");
            }

            // The identity fields are replaced with the internal user's data, so the returned
            // store reports that user's email as both Email and Usuario and that user's name split
            // into first and remaining names.
            if (navegarParaUsuarioInterno)
            {
                lojaResult.Email = usuarioResult.Email;
                lojaResult.Usuario = usuarioResult.Email;
                lojaResult.PrimeiroNome = Util.GetFirstName(usuarioResult.Nome);
                lojaResult.Sobrenome = Util.GetAllLastName(usuarioResult.Nome);
                lojaResult.Senha = usuarioResult.Senha;
            }
            
            return lojaResult;
        }
    }
}
