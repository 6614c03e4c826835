using System;
using System.Collections.Generic;
using System.IO;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Assinatura;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Moq;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    /// <summary>Services several of the prize tests need, built as the caller's container builds them.</summary>
    internal static class Wiring
    {
        /// <summary>The CDN's base url the stand-in gives its files.</summary>
        public static string Cdn => Environment.GetEnvironmentVariable("url_cdn");

        /// <summary>The bytes the CDN stand-in keeps for a file's url.</summary>
        public static byte[] ArquivoNoCdn(string url)
            => File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("cdn_local"), url.Substring(Cdn.Length).Replace('/', Path.DirectorySeparatorChar)));

        /// <summary>The rules service over a repository that keeps the shop's rules (null: none configured).</summary>
        public static RegrasService Regras(RegrasFidelidadePostgreSql regras)
        {
            // Each Obter builds a fresh rules entity with the filter's shop and App and fills it
            // from `regras`. With null `regras` there are no rules.
            var repositorio = new Mock<IRegrasRepository>();
            repositorio.Setup(x => x.Obter(It.IsAny<RegrasPostgreSql>())).Returns((RegrasPostgreSql filtro) =>
            {
                if (regras == null) return null;
                var guardada = new RegrasPostgreSql { MembroPaiId = filtro.MembroPaiId, App = filtro.App };
                guardada.PreencherConfiguracao(regras);
                return guardada;
            });

            // The same financial repository mock is shared by every service built here.
            var financeiro = new Mock<ILojaDadosFinanceiroRepository>().Object;
            var assinatura = new AssinaturaService("iugu-" + Guid.NewGuid().ToString("N"));
            var dadosFinanceiros = new LojaDadosFinanceiroService(financeiro,
                new CupomInternoService(new Mock<ICupomInternoRepository>().Object),
                new HistoricoPagamentoService(new Mock<IHistoricoPagamentoRepository>().Object, financeiro, assinatura),
                new List<IAssinaturaParceiroService> { new AssinaturaParceiroService(assinatura, financeiro) },
                assinatura);

            // The rules service needs the financial data service; the tests above only exercise
            // its rule lookup.
            return new RegrasService(repositorio.Object, dadosFinanceiros);
        }
    }
}
