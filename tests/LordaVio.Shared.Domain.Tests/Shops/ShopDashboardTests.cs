/*
 * Checks the shop dashboard and the NPS dashboard that IDashboardService builds and publishes as
 * JSON files on the CDN. The repositories are faked with fixed JSON strings and member rows. The
 * URL the service returns is turned back into a path under cdn_local and the file is parsed, so
 * each assertion reads exactly what the service wrote. Each test gets its own container and shop
 * id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.Shops
{
    public class ShopDashboardTests
    {
        private readonly Container _container = new Container();
        private readonly Guid _lojaId = Guid.NewGuid();

        private IDashboardService Servico => _container.Get<IDashboardService>();

        /// <summary>The JSON file the dashboard published on the CDN stand-in, read back by its address.</summary>
        private static JObject LerDoCdn(string url)
        {
            // The URL is url_cdn followed by the file's key, which is also the file's path under
            // cdn_local.
            var chave = url.Substring(Environment.GetEnvironmentVariable("url_cdn").Length);
            return JObject.Parse(File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("cdn_local"), chave)));
        }

        [Fact]
        public void The_dashboard_published_on_the_CDN_sums_the_shop_points_members_prizes_and_birthdays()
        {
            var motor = _container.Repo<IMotorDePontoRepository>();
            // Totals for the whole shop; the per-document overloads below feed the top customers.
            motor.Setup(x => x.ObterDadosParaDashboard(_lojaId)).Returns("{\"premios\":4,\"resgates\":3,\"compras\":10,\"disponiveis\":600,\"acumulados\":800,\"resgatados\":200,\"totalvendas\":1500.5}");
            // The periods come unsorted. Sorted, they give totals 2, 4 and 5, which accumulate to
            // 2, 6 and 11; the assertion expects 11, 6, 2 in CustomersEvolution.
            motor.Setup(x => x.ObterEvolucaoUltimos12MesesDashboard(_lojaId)).Returns("[{\"periodo\":\"2025-03-01\",\"total\":5},{\"periodo\":\"2025-01-01\",\"total\":2},{\"periodo\":\"2025-02-01\",\"total\":4}]");
            motor.Setup(x => x.ObterTop5ClientesDashboard(_lojaId)).Returns("[{\"documento\":\"11122233344\",\"total\":5},{\"documento\":\"55566677788\",\"total\":3}]");
            motor.Setup(x => x.ObterDadosParaDashboard(_lojaId, "11122233344")).Returns("{\"disponiveis\":120,\"compras\":3}");
            motor.Setup(x => x.ObterDadosParaDashboard(_lojaId, "55566677788")).Returns("{\"disponiveis\":40,\"compras\":1}");
            // 10 loyal customers out of the 40 that ObterTotal reports make
            // PercentOfLoyalCustomers 25.
            motor.Setup(x => x.ObterNumeroDeClientesFieis(_lojaId)).Returns("{\"ClientesFieis\":10}");
            // Redeemed 3 times and 1 time, which are shares of 75 and 25 percent of the 4
            // redemptions.
            _container.Repo<IPremioRepository>().Setup(x => x.ObterTop5ParaODashboard(_lojaId)).Returns("[{\"nome\":\"Caneca\",\"total\":3},{\"nome\":\"Camiseta\",\"total\":1}]");

            var hoje = Util.DataHoraBrasilia;
            var membros = new List<MembroClientePostgreSql>
            {
                new MembroClientePostgreSql { Nome = "Ana", Documento = "11122233344", DataNascimento = new DateTime(1990, hoje.Month, hoje.Day) },
                new MembroClientePostgreSql { Nome = "Bia", Documento = "55566677788", DataNascimento = new DateTime(1985, hoje.Month, hoje.Day == 1 ? 2 : 1) },
                new MembroClientePostgreSql { Nome = "Caio", Documento = "99988877766", DataNascimento = new DateTime(1980, hoje.Month % 12 + 1, 1) }
            };
            var membroRepo = _container.Repo<IMembroClienteRepository>();
            // Supplies the name for each top-five document.
            membroRepo.Setup(x => x.Obter(It.IsAny<MembroClientePostgreSql>())).Returns<MembroClientePostgreSql>(m => membros.FirstOrDefault(x => x.Documento == m.Documento));
            // Answers only for this shop, and only with members born on the filter's day and
            // month.
            membroRepo.Setup(x => x.ListarAniversariantes(It.IsAny<MembroClientePostgreSql>())).Returns<MembroClientePostgreSql>(m =>
                membros.Where(x => m.MembroPaiId == _lojaId && x.DataNascimento.Value.Day == m.DataNascimento.Value.Day && x.DataNascimento.Value.Month == m.DataNascimento.Value.Month).ToList());
            membroRepo.Setup(x => x.ObterTotal(It.Is<MembroClientePostgreSql>(m => m.MembroPaiId == _lojaId))).Returns(40);
            // The program and points names travel inside the rules' serialized Configuracao.
            var regras = new RegrasFidelidadePostgreSql { Customizacao = new RegrasCustomizacaoFidelidadePostgreSql { NomePontos = "Moedas", NomePrograma = "Clube" } };
            _container.Repo<IRegrasRepository>().Setup(x => x.Obter(It.Is<RegrasPostgreSql>(r => r.MembroPaiId == _lojaId)))
                .Returns(() => new RegrasPostgreSql { MembroPaiId = _lojaId, Configuracao = JsonConvert.SerializeObject(regras) });

            var painel = LerDoCdn(Servico.GerarDashboard(_lojaId));

            Assert.Equal(("Clube", "Moedas", 40L, 600m, 10L), ((string)painel["ProgramName"], (string)painel["PointsName"], (long)painel["Customers"], (decimal)painel["Points"], (long)painel["TotalPurchases"]));
            Assert.Equal(25d, (double)painel["PercentOfLoyalCustomers"]);
            // 200 redeemed out of 800 accumulated points.
            Assert.Equal(25m, (decimal)painel["ProgramConversion"]["Percentage"]);
            Assert.Equal(new[] { ("Caneca", 75d), ("Camiseta", 25d) }, painel["MostRedeemedAwards"]["Awsrds"].Select(x => ((string)x["Name"], (double)x["Percentage"])));
            Assert.Equal(new[] { 11L, 6L, 2L }, painel["CustomersEvolution"].Select(x => (long)x["Month"]));
            // Each customer's points are that document's own disponiveis, 120 and 40.
            Assert.Equal(new[] { ("Ana", 120m), ("Bia", 40m) }, painel["MostEngagedCustomers"]["Customers"].Select(x => ((string)x["Name"], (decimal)x["Points"])));
            // Both sides are sorted, so the order of the Birthdays array does not matter.
            Assert.Equal(new[] { "Ana/month", "Ana/day", "Bia/month" }.OrderBy(x => x),
                painel["Birthdays"].Select(x => (string)x["Name"] + "/" + (string)x["Period"]).OrderBy(x => x));
        }

        [Fact]
        public void The_NPS_dashboard_reads_every_page_of_answers_and_splits_promoters_neutrals_and_detractors()
        {
            var notas = new[] { 10, 9, 8, 3, 6 };
            // The page size is fixed at three whatever Limit is, and the page number is Offset /
            // Limit. The pages are therefore [10, 9, 8], then [3, 6], then empty, and the service
            // has to advance Offset by Limit to see all five answers.
            _container.Repo<IQuizRespostaRepository>().Setup(x => x.ListarParaExportar(It.Is<QuizRespostaPostgreSql>(q => q.MembroPaiId == _lojaId)))
                .Returns<QuizRespostaPostgreSql>(q => notas.Skip((int)(q.Offset / q.Limit) * 3).Take(3).Select(n => new QuizRespostaPostgreSql { Nota = n }).ToList());

            var nps = LerDoCdn(Servico.GerarDashboardNps(_lojaId));

            Assert.Equal(5m, (decimal)nps["TotalRespostas"]);
            // Under the NPS bands, 10 and 9 are promoters, 8 is neutral, and 3 and 6 are
            // detractors. The counts 2, 1 and 2 out of 5 answers are 40, 20 and 40 percent.
            Assert.Equal((2m, 1m, 2m), ((decimal)nps["Promotores"], (decimal)nps["Neutros"], (decimal)nps["Detratores"]));
            Assert.Equal((40m, 20m, 40m), ((decimal)nps["PromotoresPorcentagem"], (decimal)nps["NeutrosPorcentagem"], (decimal)nps["DetratoresPorcentagem"]));
        }

        [Fact]
        public void A_shop_without_NPS_answers_gets_no_NPS_dashboard()
        {
            // No quiz answers are set up for this shop.
            var erro = Assert.Throws<Exception>(() => Servico.GerarDashboardNps(_lojaId));

            Assert.Equal("Loja sem respostas NPS", erro.Message);
        }
    }
}
