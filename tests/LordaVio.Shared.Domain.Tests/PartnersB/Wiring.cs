using System;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Xml;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Services;
using Moq;
using Mongo = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using Pg = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using Sqlite = LordaVio.Shared.Domain.Interfaces.Repositories.Sqlite;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    /// <summary>
    /// The legacy points engine and prize services as a DI container builds them for the API-client services:
    /// the real classes, with fakes only for the caller's repositories.
    /// </summary>
    internal class LegacyEngine
    {
        public readonly Mock<Sql.IMotorDePontoRepository> Motor = new Mock<Sql.IMotorDePontoRepository>();
        public readonly Mock<Sql.IPremioRepository> Premios = new Mock<Sql.IPremioRepository>();
        public readonly Mock<Sql.IPremioCupomRepository> PremioCupons = new Mock<Sql.IPremioCupomRepository>();
        public readonly Domain.Services.MotorDePontoService MotorDePontoService;
        public readonly Domain.Services.PremioService PremioService;
        public readonly PremioCupomService PremioCupomService;

        public LegacyEngine()
        {
            var removidos = new MembroClienteRemovidoService(Mock.Of<Mongo.IMembroClienteRemovidoRepository>());
            PremioService = new Domain.Services.PremioService(Premios.Object, Mock.Of<Pg.IPremioRepository>());
            PremioCupomService = new PremioCupomService(PremioCupons.Object, removidos);
            MotorDePontoService = new Domain.Services.MotorDePontoService(Motor.Object,
                new MembroClienteService(Mock.Of<Mongo.IMembroClienteRepository>(), removidos, Motor.Object),
                removidos, Mock.Of<Sql.IMembroGrupoRepository>(), PremioService,
                new ConfiguracaoService(Mock.Of<Sql.IConfiguracaoRepository>()),
                new PerguntaNpsService(Mock.Of<Sql.IPerguntaNpsRepository>()),
                new EmailService(Mock.Of<Sql.IEmailRepository>(), new PreparaEmailService()),
                new LojaOldService(Mock.Of<Sql.ILojaRepository>(), new MembroSegmentoService(Mock.Of<Sql.IMembroSegmentoRepository>()),
                    Mock.Of<Pg.ILojaRepository>(), Array.Empty<Interfaces.Services.ILojaAplicativoService>(), Mock.Of<Sqlite.IStoreSqliteRepository>()),
                new PontosMaisDinheiroCheckoutService(Mock.Of<Sql.IPontosMaisDinheiroCheckoutRepository>()));
        }

        /// <summary>A prize of the shop kept by the caller's SQL Server repository, and the member's balance.</summary>
        public Entities.SqlServer.Premio Premio(Guid categoria, decimal pontos, decimal valorCupom, decimal saldo)
        {
            var premio = new Entities.SqlServer.Premio
            {
                Id = Guid.NewGuid(), Nome = "Prêmio " + valorCupom, Pontos = pontos, ValorCupom = valorCupom,
                PremioCategoriaId = categoria, Descricao = "Use no carrinho"
            };
            Premios.Setup(x => x.Obter(premio.Id)).Returns(premio);
            Motor.Setup(x => x.Saldo(It.IsAny<Entities.MotorDePonto>())).Returns(saldo);
            return premio;
        }
    }

    internal static class Wiring
    {
        /// <summary>The new-generation prize service (its constructor's chain, unused by the API clients).</summary>
        public static IPremioService PremioService()
        {
            var assinaturas = new AssinaturaService("iugu-" + Guid.NewGuid().ToString("N"));
            var financeiro = new LojaDadosFinanceiroService(Mock.Of<Pg.ILojaDadosFinanceiroRepository>(),
                new CupomInternoService(Mock.Of<Pg.ICupomInternoRepository>()),
                new HistoricoPagamentoService(Mock.Of<Pg.IHistoricoPagamentoRepository>(), Mock.Of<Pg.ILojaDadosFinanceiroRepository>(), assinaturas),
                Array.Empty<IAssinaturaParceiroService>(), assinaturas);
            return new Domain.Application.PremioService(Mock.Of<Pg.IPremioRepository>(), Mock.Of<Pg.IIntegracaoRepository>(),
                new RegrasService(Mock.Of<Pg.IRegrasRepository>(), financeiro), new XmlService(Array.Empty<IXmlFullService>()));
        }
    }
}
