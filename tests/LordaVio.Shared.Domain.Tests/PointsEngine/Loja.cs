/*
 * Builds one in-memory shop for the points-engine tests: a Container whose repository mocks read
 * and write the public lists. Services under test therefore persist into Extrato, Creditos,
 * Premios and Membros, and tests assert on those lists directly. Rules are serialized from the
 * Regras object on each lookup, so a test can change Regras after construction and the next
 * service call sees the change. Pedido, Membro and Premio seed requests and records tied to this
 * shop's Id.
 */
using LordaVio.Shared.Domain.Application.DisparoTemporario;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using Moq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PointsEngine
{
    /// <summary>
    /// One shop of the new engine, wired as the caller wires it: its points ledger, prizes and members live in lists
    /// behind the repository fakes; its rules are read from the rules repository; its plan is active and paid.
    /// </summary>
    internal sealed class Loja
    {
        /// <summary>
        /// Used as MembroPaiId throughout; the rules and financial fakes answer only for this
        /// value.
        /// </summary>
        public readonly Guid Id = Guid.NewGuid();
        public readonly Container Container = new Container();
        public readonly List<MotorDePontoPostgreSql> Extrato = new List<MotorDePontoPostgreSql>();
        public readonly List<PremioPostgreSql> Premios = new List<PremioPostgreSql>();
        public readonly List<MotorDePontoCreditoPostgreSql> Creditos = new List<MotorDePontoCreditoPostgreSql>();
        public readonly List<MembroClientePostgreSql> Membros = new List<MembroClientePostgreSql>();
        /// <summary>
        /// PorcentagemDeConversao 10 divides points by ten into reais. Purchases score one point
        /// per real; Cadastro pays 50, Aniversario 30, and Cupom, Foto and Depoimento 15, 20 and
        /// 25.
        /// </summary>
        public readonly RegrasFidelidadePostgreSql Regras = new RegrasFidelidadePostgreSql
        {
            PorcentagemDeConversao = 10,
            PontuarBaseadoEmValor = true,
            PontuarBaseadoEmValorValorReal = 1,
            PontuarBaseadoEmValorValorPonto = 1,
            PontosMaisDinheiro = new RegrasPontosMaisDinheiroFidelidadePostgreSql(),
            PontosExtra = new List<RegrasPontosExtraFidelidadePostgreSql>
            {
                new RegrasPontosExtraFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Cadastro, Pontos = 50, Ativo = true },
                new RegrasPontosExtraFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Aniversario, Pontos = 30, Ativo = true }
            },
            Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>
            {
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Cupom, Pontos = 15, Ativo = true },
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Foto, Pontos = 20, Ativo = true },
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = SettingsEnum.TipoPontucacao.Depoimento, Pontos = 25, Ativo = true }
            }
        };

        public Loja()
        {
            Container.Use<IDisparoTemporarioService, DisparoTemporarioResgateService>();
            var motor = Container.Repo<IMotorDePontoRepository>();
            motor.Setup(r => r.Adicionar(It.IsAny<MotorDePontoPostgreSql>())).Callback<MotorDePontoPostgreSql>(x =>
            {
                // Mimics a unique constraint on Chave. A repeated key, including a second null one
                // since null equals null here, throws PostgresException with state 23505, which
                // the services report as "Registro já cadastrado.".
                if (Extrato.Any(e => e.Chave == x.Chave))
                    throw new Npgsql.PostgresException("duplicate key value violates unique constraint \"chave_unica\"", "ERROR", "ERROR", "23505");
                Extrato.Add(x);
            });
            // Sums every entry for the shop and document, negative and unapproved entries alike; a
            // seeded 100 followed by a -40 reversal gives 60.
            motor.Setup(r => r.SaldoPendenteAprovar(It.IsAny<MotorDePontoPostgreSql>()))
                .Returns<MotorDePontoPostgreSql>(q => new MotorDePontoSaldoViewModel { Saldo = Do(q).Sum(x => x.Pontos) });
            // Pages by Offset and Limit: Offset 10 with Limit 5 returns the 11th to 15th matching
            // entries.
            motor.Setup(r => r.ListarTodos(It.IsAny<MotorDePontoPostgreSql>()))
                .Returns<MotorDePontoPostgreSql>(q => Do(q).Skip((int)q.Offset).Take((int)q.Limit).ToList());
            motor.Setup(r => r.ObterTotalListarTodos(It.IsAny<MotorDePontoPostgreSql>()))
                .Returns<MotorDePontoPostgreSql>(q => new MotorDePontoPostgreSql { TotalRegistros = Do(q).Count() });
            // Looks the entry up by Chave alone, whatever the shop.
            motor.Setup(r => r.Obter(It.IsAny<MotorDePontoPostgreSql>()))
                .Returns<MotorDePontoPostgreSql>(q => Extrato.FirstOrDefault(x => x.Chave == q.Chave));

            var creditos = Container.Repo<IMotorDePontoCreditoRepository>();
            creditos.Setup(r => r.Adicionar(It.IsAny<MotorDePontoCreditoPostgreSql>())).Callback<MotorDePontoCreditoPostgreSql>(x =>
            {
                // Acts as an upsert: an existing row with the same Chave is replaced, so re-adding
                // a credit never duplicates it.
                Creditos.RemoveAll(c => c.Chave == x.Chave);
                Creditos.Add(x);
            });
            creditos.Setup(r => r.Obter(It.IsAny<MotorDePontoCreditoPostgreSql>()))
                .Returns<MotorDePontoCreditoPostgreSql>(q => Creditos.FirstOrDefault(c => c.Chave == q.Chave));

            // Regras is serialized on every call, so edits made after construction reach the
            // service; the matcher accepts only this shop's Id.
            Container.Repo<IRegrasRepository>().Setup(r => r.Obter(It.Is<RegrasPostgreSql>(q => q.MembroPaiId == Id)))
                .Returns(() => new RegrasPostgreSql { MembroPaiId = Id, Ativo = true, Configuracao = JsonConvert.SerializeObject(Regras) });
            // The plan is active and valid for one more month from today, so plan checks pass.
            Container.Repo<ILojaDadosFinanceiroRepository>().Setup(r => r.Obter(It.Is<LojaDadosFinanceiroPostgreSql>(q => q.MembroPaiId == Id)))
                .Returns(() => new LojaDadosFinanceiroPostgreSql { MembroPaiId = Id, Ativo = true, PlanoId = "pro", DataValidade = DateTime.Today.AddMonths(1) });

            var premios = Container.Repo<IPremioRepository>();
            premios.Setup(r => r.Adicionar(It.IsAny<PremioPostgreSql>())).Callback<PremioPostgreSql>(Premios.Add);
            // ObterAtivoPor also requires the same shop and an active prize, while ObterId matches
            // the Id alone.
            premios.Setup(r => r.ObterAtivoPor(It.IsAny<PremioPostgreSql>()))
                .Returns<PremioPostgreSql>(q => Premios.FirstOrDefault(p => p.Id == q.Id && p.MembroPaiId == q.MembroPaiId && p.Ativo));
            premios.Setup(r => r.ObterId(It.IsAny<PremioPostgreSql>())).Returns<PremioPostgreSql>(q => Premios.FirstOrDefault(p => p.Id == q.Id));

            // A null Documento or Email in the query acts as a wildcard; the shop must always
            // match.
            Container.Repo<IMembroClienteRepository>().Setup(r => r.Obter(It.IsAny<MembroClientePostgreSql>()))
                .Returns<MembroClientePostgreSql>(q => Membros.FirstOrDefault(m => m.MembroPaiId == q.MembroPaiId
                    && (q.Documento == null || m.Documento == q.Documento) && (q.Email == null || m.Email == q.Email)));
        }

        /// <summary>
        /// Selects entries whose shop and document equal the query's, so the document must be in
        /// the stored digits-only form to match.
        /// </summary>
        private IEnumerable<MotorDePontoPostgreSql> Do(MotorDePontoPostgreSql q)
            => Extrato.Where(x => x.MembroPaiId == q.MembroPaiId && x.Documento == q.Documento);

        public T Get<T>() => Container.Get<T>();

        public MembroClientePostgreSql Membro(string documento, string nome)
        {
            // PrimeiroNome is the text before the first space, so nome must not be null. The
            // e-mail combines the document with the shop Id in N format, keeping it distinct per
            // shop.
            var membro = new MembroClientePostgreSql
            {
                Id = Guid.NewGuid(), MembroPaiId = Id, Documento = documento, Nome = nome, PrimeiroNome = nome.Split(' ')[0],
                Email = $"{documento}-{Id:N}@lordavio.test", Senha = "senha-cifrada", Ativo = true
            };
            Membros.Add(membro);
            return membro;
        }

        public PremioPostgreSql Premio(string nome, decimal pontos, Guid categoria, decimal valorCupom = 0, string sku = null)
        {
            // Every prize is created active and with Cupom set.
            var premio = new PremioPostgreSql
            {
                Id = Guid.NewGuid(), MembroPaiId = Id, Nome = nome, Pontos = pontos, PremioCategoriaId = categoria,
                ValorCupom = valorCupom, Sku = sku, Ativo = true, Cupom = true
            };
            Premios.Add(premio);
            return premio;
        }

        /// <summary>
        /// Sums every entry of this shop for the document, including negative reversals.
        /// </summary>
        public decimal Saldo(string documento) => Extrato.Where(x => x.MembroPaiId == Id && x.Documento == documento).Sum(x => x.Pontos);

        /// <summary>
        /// Rules holds the same Regras instance, so changes to Regras show up here as well as in
        /// the serialized copy.
        /// </summary>
        public MotorDePontoViewModel Pedido(string documento) => new MotorDePontoViewModel
        {
            StoreId = Id, Document = documento, AccountManager = "api-teste", Language = "pt-br",
            Rules = new RegrasPostgreSql { MembroPaiId = Id, Regras = Regras }
        };
    }
}
