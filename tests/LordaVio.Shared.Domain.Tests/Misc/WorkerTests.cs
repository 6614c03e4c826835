/*
 * Runs the "meus-aplicativos" worker over two shops and checks each app record it writes through
 * the Aplicativos repository. The constructor builds the shops from mocks. Rules come paged, with
 * a first page of 1000 holding both shops and an empty second page. The first shop has
 * customization, catalogue points and points-plus-money on, an inactive redeem quiz and an active
 * referral, while the second shop keeps default rules. Aplicativos.Obter searches _guardados,
 * while Adicionar only appends a snapshot to _gravacoes, so a write is found by later lookups only
 * if a test seeds _guardados itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application.Outros;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Tests.Mail;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Misc
{
    public class WorkerTests
    {
        /// <summary>
        /// Holds the Moq mocks (Regras, Quizzes, Indicacoes, Aplicativos) and the services built
        /// over them that both workers receive.
        /// </summary>
        private readonly ServicosDaLoja _loja = new ServicosDaLoja();
        private readonly List<MeusAplicativosPostgreSql> _guardados = new List<MeusAplicativosPostgreSql>();
        /// <summary>
        /// Tuples copy the values at call time, so if the worker reuses and changes one entity
        /// object, each earlier write still shows what it carried then.
        /// </summary>
        private readonly List<(Guid Loja, SettingsEnum.App Tipo, bool Ativo, Guid Id, string Responsavel)> _gravacoes = new List<(Guid, SettingsEnum.App, bool, Guid, string)>();
        private readonly Guid _aurora = Guid.NewGuid();
        private readonly Guid _boreal = Guid.NewGuid();

        public WorkerTests()
        {
            // the caller's table keeps each shop's rules as the JSON in Configuracao
            RegrasPostgreSql Linha(Guid loja, RegrasFidelidadePostgreSql regras)
            {
                var linha = new RegrasPostgreSql { MembroPaiId = loja };
                linha.PreencherConfiguracao(regras);
                return linha;
            }
            // The matcher accepts only the first page request, Offset 0 with Limit 1000.
            _loja.Regras.Setup(x => x.Listar(It.Is<RegrasPostgreSql>(r => r.Offset == 0 && r.Limit == 1000))).Returns(new[]
            {
                Linha(_aurora, new RegrasFidelidadePostgreSql
                {
                    Customizacao = new RegrasCustomizacaoFidelidadePostgreSql { Ativo = true },
                    PontosNoCatalogo = new RegrasPontosNoCatalogoFidelidadePostgreSql { Ativo = true },
                    PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql { Ativo = true }
                }),
                Linha(_boreal, new RegrasFidelidadePostgreSql())
            });
            // An empty page at Offset 1000 is what ends the worker's paging.
            _loja.Regras.Setup(x => x.Listar(It.Is<RegrasPostgreSql>(r => r.Offset == 1000))).Returns(new RegrasPostgreSql[0]);
            // Only the first shop's redeem quiz is set up, and it is inactive.
            _loja.Quizzes.Setup(x => x.Obter(It.Is<LojaQuizPostgreSql>(q => q.MembroPaiId == _aurora && q.Tipo == (int)SettingsEnum.TipoQuiz.Resgatar))).Returns(new LojaQuizPostgreSql { Ativo = false });
            _loja.Indicacoes.Setup(x => x.Obter(It.Is<LojaIndicacaoPostgreSql>(i => i.MembroPaiId == _aurora))).Returns(new LojaIndicacaoPostgreSql { Ativo = true });
            // the caller's table of apps: one per shop and type, each write seen as it was at that moment
            _loja.Aplicativos.Setup(x => x.Obter(It.IsAny<MeusAplicativosPostgreSql>())).Returns<MeusAplicativosPostgreSql>(f => _guardados.FirstOrDefault(g => g.MembroPaiId == f.MembroPaiId && g.Tipo == f.Tipo));
            _loja.Aplicativos.Setup(x => x.Adicionar(It.IsAny<MeusAplicativosPostgreSql>())).Callback<MeusAplicativosPostgreSql>(a => _gravacoes.Add((a.MembroPaiId, a.Tipo, a.Ativo, a.Id, a.ResponsavelAlteracao)));
        }

        /// <summary>
        /// Builds both workers over the same services and picks one by its Tipo; Single throws if
        /// no worker, or more than one, reports that type.
        /// </summary>
        private IOutrosWorkerService Worker(string tipo) => new IOutrosWorkerService[]
        {
            new MeusAplicativosWorkerService(_loja.RegrasService, _loja.MeusAplicativosService, _loja.LojaQuizService, _loja.LojaIndicacaoService),
            new ReplicarLojaWorkerService(_loja.RegrasService, _loja.MeusAplicativosService, _loja.LojaQuizService, _loja.LojaIndicacaoService)
        }.Single(x => x.Tipo == tipo);

        [Fact]
        public void MeusAplicativos_RecordsTheAppsEachShopUsesAsItsRulesSay()
        {
            // The argument is the responsible name; every write must carry it in
            // ResponsavelAlteracao.
            Worker("meus-aplicativos").Executar("worker-apps");

            // Writes are compared in order. The first shop gets five apps, with Eleve360Resgatar
            // off because its redeem quiz is inactive. The second shop, with default rules, gets
            // only PersonalizarApp and ResgatarComSaldoEmConta, both off.
            Assert.Equal(new[]
            {
                (_aurora, SettingsEnum.App.PersonalizarApp, true), (_aurora, SettingsEnum.App.Eleve360Resgatar, false), (_aurora, SettingsEnum.App.AdicionarCartaoFidelidade, true),
                (_aurora, SettingsEnum.App.Resgatar, true), (_aurora, SettingsEnum.App.ResgatarComSaldoEmConta, true),
                (_boreal, SettingsEnum.App.PersonalizarApp, false), (_boreal, SettingsEnum.App.ResgatarComSaldoEmConta, false)
            }, _gravacoes.Select(g => (g.Loja, g.Tipo, g.Ativo)));
            Assert.All(_gravacoes, g => Assert.Equal("worker-apps", g.Responsavel));
            // The first shop's four writes other than PersonalizarApp carry four different Ids, so
            // each new app gets its own Guid.
            Assert.Equal(4, _gravacoes.Where(g => g.Loja == _aurora && g.Tipo != SettingsEnum.App.PersonalizarApp).Select(g => g.Id).Distinct().Count());
        }

        [Fact]
        public void MeusAplicativos_UpdatesAnAppTheShopAlreadyHas()
        {
            var existente = new MeusAplicativosPostgreSql { Id = Guid.NewGuid(), MembroPaiId = _boreal, Tipo = SettingsEnum.App.ResgatarComSaldoEmConta, Ativo = true, ResponsavelAlteracao = "painel" };
            // Seeding _guardados lets Obter find this record, so the worker must update it rather
            // than create a new one.
            _guardados.Add(existente);

            Worker("meus-aplicativos").Executar("worker-apps");

            var gravacao = Assert.Single(_gravacoes, g => g.Loja == _boreal && g.Tipo == SettingsEnum.App.ResgatarComSaldoEmConta);
            // The update keeps the existing Id, sets Ativo to false as the default rules say, and
            // replaces the responsible name that was there before.
            Assert.Equal((existente.Id, false, "worker-apps"), (gravacao.Id, gravacao.Ativo, gravacao.Responsavel));
        }

        [Fact]
        public void MeusAplicativos_GoesOnWithTheNextShopWhenOneFails()
        {
            // This later Setup also matches the first shop's quiz lookup, and Moq uses the most
            // recent matching setup, so that lookup now throws.
            _loja.Quizzes.Setup(x => x.Obter(It.Is<LojaQuizPostgreSql>(q => q.MembroPaiId == _aurora))).Throws(new InvalidOperationException("banco fora"));

            Worker("meus-aplicativos").Executar("worker-apps");

            // Only PersonalizarApp is written for the failing shop, so that write comes before the
            // quiz lookup, and the error ends the shop's remaining writes. The second shop still
            // gets both of its writes.
            Assert.Equal(new[] { SettingsEnum.App.PersonalizarApp }, _gravacoes.Where(g => g.Loja == _aurora).Select(g => g.Tipo));
            Assert.Equal(2, _gravacoes.Count(g => g.Loja == _boreal));
        }
    }
}
