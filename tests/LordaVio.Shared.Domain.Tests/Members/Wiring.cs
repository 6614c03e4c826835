using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Autenticar;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Domain.Services;
using Moq;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>The real services the shop and LGPD tests share, wired as the caller's container wires them.</summary>
    internal static class Wiring
    {
        /// <summary>The logins of the apps (keyed by Aplicativo): Fidelidade (1) and GiraLead (2).</summary>
        public static ILojaAplicativoService[] Aplicativos(PostgreSql.ILojaRepository lojas, Sql.ILojaRepository lojasSql = null)
            => new ILojaAplicativoService[]
            {
                new Services.FidelidadeService(lojasSql ?? Mock.Of<Sql.ILojaRepository>(), new UsuarioInternoService(Mock.Of<PostgreSql.IUsuarioInternoRepository>()),
                    Mock.Of<PostgreSql.ILojaDetalheRepository>(), lojas, Mock.Of<Sql.IConfiguracaoRepository>()),
                new GiraLeadService(lojas)
            };

        public static LojaOldService LojaOld(Sql.ILojaRepository lojasSql, PostgreSql.ILojaRepository lojas = null, Sql.IMembroSegmentoRepository segmentos = null)
        {
            lojas = lojas ?? Mock.Of<PostgreSql.ILojaRepository>();
            return new LojaOldService(lojasSql, new MembroSegmentoService(segmentos ?? Mock.Of<Sql.IMembroSegmentoRepository>()), lojas,
                Aplicativos(lojas, lojasSql), Mock.Of<Interfaces.Repositories.Sqlite.IStoreSqliteRepository>());
        }
    }
}
