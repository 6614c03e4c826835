/*
 * Each property getter builds a fresh service graph on every access, but every graph reads the
 * same public mock fields. A setup made on Lojas, Detalhes or another field before a call is
 * therefore seen by the services built for that call. LojaService draws new IntegracaoService,
 * MeusAplicativosService, LojaDetalheService, LojaQuizService and RegrasService instances from the
 * other properties. Repositories without a field are Mock.Of stubs that answer with defaults.
 */
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Services;
using Moq;
using ILojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.ILojaRepository;
using ISqlLojaRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Sql.ILojaRepository;

namespace LordaVio.Shared.Domain.Tests.Mail
{
    /// <summary>
    /// A shop's real services as a DI container builds them, over faked repositories (the caller's). Dependencies
    /// that the tested paths never reach (internal coupons, payment history, subscriptions, prizes, Tray login,
    /// RabbitMQ, member unsubscribe/removal) are left out (null).
    /// </summary>
    internal class ServicosDaLoja
    {
        /// <summary>
        /// The fields are public so tests can set up and verify calls on the very repositories the
        /// services use.
        /// </summary>
        public readonly Mock<ILojaRepository> Lojas = new Mock<ILojaRepository>();
        public readonly Mock<IRegrasRepository> Regras = new Mock<IRegrasRepository>();
        public readonly Mock<ILojaDetalheRepository> Detalhes = new Mock<ILojaDetalheRepository>();
        public readonly Mock<IMeusAplicativosRepository> Aplicativos = new Mock<IMeusAplicativosRepository>();
        public readonly Mock<ILojaQuizRepository> Quizzes = new Mock<ILojaQuizRepository>();
        public readonly Mock<ILojaIndicacaoRepository> Indicacoes = new Mock<ILojaIndicacaoRepository>();
        public readonly Mock<IIntegracaoRepository> Integracoes = new Mock<IIntegracaoRepository>();
        public readonly Mock<ILojaDadosFinanceiroRepository> Financeiros = new Mock<ILojaDadosFinanceiroRepository>();
        public readonly Mock<IMembroClienteRepository> Membros = new Mock<IMembroClienteRepository>();

        /// <summary>
        /// RegrasService needs a LojaDadosFinanceiroService, which here gets the same Financeiros
        /// mock and an empty list of IAssinaturaParceiroService.
        /// </summary>
        public RegrasService RegrasService => new RegrasService(Regras.Object,
            new LojaDadosFinanceiroService(Financeiros.Object, null, null, new IAssinaturaParceiroService[0], null));
        public LojaDetalheService LojaDetalheService => new LojaDetalheService(Detalhes.Object, RegrasService);
        public IntegracaoService IntegracaoService => new IntegracaoService(Integracoes.Object);
        public LojaQuizService LojaQuizService => new LojaQuizService(Quizzes.Object);
        public LojaIndicacaoService LojaIndicacaoService => new LojaIndicacaoService(Indicacoes.Object);

        public Application.MembrosCliente.MembroClienteService MembroClienteService
            => new Application.MembrosCliente.MembroClienteService(new IMembroClienteTipoService[0], Membros.Object, null, null);

        /// <summary>
        /// The application MeusAplicativosService wraps a second service of the same name from the
        /// Services namespace, built over a stub of the Sql repository.
        /// </summary>
        public MeusAplicativosService MeusAplicativosService => new MeusAplicativosService(Aplicativos.Object,
            new Services.MeusAplicativosService(Mock.Of<Interfaces.Repositories.Sql.IMeusAplicativosRepository>()));

        /// <summary>
        /// Financeiros.Object is passed here directly and again inside RegrasService, so both paths
        /// reach one mock.
        /// </summary>
        public LojaService LojaService => new LojaService(Lojas.Object,
            new LojaRecuperarSenhaService(Mock.Of<ILojaRecuperarSenhaRepository>()),
            IntegracaoService,
            new ILojaAplicativoService[0],
            Mock.Of<ISqlLojaRepository>(),
            MeusAplicativosService,
            LojaDetalheService,
            Mock.Of<ITemplateEmailRepository>(),
            Financeiros.Object,
            new PreparaEmailService(),
            LojaQuizService,
            null,
            RegrasService,
            null,
            null);
    }
}
