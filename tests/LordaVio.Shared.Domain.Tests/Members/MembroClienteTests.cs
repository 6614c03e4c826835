/*
 * Tests MembroClienteService against an in-memory member store: a Moq repository whose lookups
 * search the _membros list and whose writes are logged in _gravados, with the five per-source
 * services built on the same mock. xUnit creates a fresh class instance per test, so the list, the
 * log and the mocks are never shared between tests. Requests carry punctuated documents and
 * phones. The assertions check the digits-only values the service stores, which repository method
 * each source chooses, and the exact error messages.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using LordaVio.Shared.Domain.Application.MembrosCliente;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Xunit;
using IMembroClienteRepository = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql.IMembroClienteRepository;
using Mongo = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>Member registry and upsert of a member by source, IMembroClienteTipoService keyed by Tipo.</summary>
    public class MembroClienteTests
    {
        /// <summary>
        /// Shop id for this test instance, set as MembroPaiId on the requests and on the seeded
        /// members.
        /// </summary>
        private readonly Guid _loja = Guid.NewGuid();
        private readonly List<MembroClientePostgreSql> _membros = new List<MembroClientePostgreSql>();
        /// <summary>
        /// Every repository write, in call order, paired with the name of the repository method
        /// used; the theories assert that it holds a single entry.
        /// </summary>
        private readonly List<(string Metodo, MembroClientePostgreSql Membro)> _gravados = new List<(string, MembroClientePostgreSql)>();
        private readonly Mock<IMembroClienteRepository> _repo = new Mock<IMembroClienteRepository>();
        private readonly Mock<Mongo.IMembroClienteRemovidoRepository> _removidos = new Mock<Mongo.IMembroClienteRemovidoRepository>();
        private readonly Mock<Mongo.IMembroClienteDescadastradoRepository> _descadastrados = new Mock<Mongo.IMembroClienteDescadastradoRepository>();
        private readonly MembroClienteService _service;

        public MembroClienteTests()
        {
            // The caller's repository: members kept in a list, found by the fields the query fills (by id when no document/e-mail).
            _repo.Setup(r => r.Obter(It.IsAny<MembroClientePostgreSql>())).Returns((MembroClientePostgreSql q) => _membros.FirstOrDefault(m =>
                q.Documento == null && q.Email == null ? m.Id == q.Id
                : (q.Documento == null || m.Documento == q.Documento) && (q.Senha == null || m.Senha == q.Senha)
                  && (q.Email == null || m.Email == q.Email) && (q.MembroPaiId == Guid.Empty || m.MembroPaiId == q.MembroPaiId)));
            // Unlike Obter, null fields are not wildcards here: both the document and the shop
            // must equal the query's.
            _repo.Setup(r => r.ObterPor(It.IsAny<MembroClientePostgreSql>()))
                .Returns((MembroClientePostgreSql q) => _membros.FirstOrDefault(m => m.Documento == q.Documento && m.MembroPaiId == q.MembroPaiId));
            // Each write method is routed through Gravar, which receives the Moq Callback setup as
            // a delegate and hands it the recording action.
            Gravar("Adicionar", m => _repo.Setup(r => r.Adicionar(It.IsAny<MembroClientePostgreSql>())).Callback(m));
            Gravar("AdicionarOuAtualizarProcesso", m => _repo.Setup(r => r.AdicionarOuAtualizarProcesso(It.IsAny<MembroClientePostgreSql>())).Callback(m));
            Gravar("AtualizarTodos", m => _repo.Setup(r => r.AtualizarTodos(It.IsAny<MembroClientePostgreSql>())).Callback(m));
            Gravar("Atualizar", m => _repo.Setup(r => r.Atualizar(It.IsAny<MembroClientePostgreSql>())).Callback(m));

            // The five source services share the one repository mock, so all of their writes land
            // in _gravados.
            var tipos = new IMembroClienteTipoService[]
            {
                new MembroClienteWidgetService(_repo.Object), new MembroClientePainelService(_repo.Object),
                new MembroClientePainelClienteService(_repo.Object), new MembroClienteProcessoService(_repo.Object),
                new MembroClientePedidoService(_repo.Object)
            };
            // The unsubscribe and removal services are real, built over Mongo mocks that a test
            // can set up to capture what they record; the SQL contact repository is a bare mock.
            _service = new MembroClienteService(tipos, _repo.Object,
                new Services.MembroClienteDescadastradoService(_descadastrados.Object, Mock.Of<Sql.IContatoDescadastradoRepository>()),
                new Services.MembroClienteRemovidoService(_removidos.Object));
        }

        /// <summary>
        /// Logs the method name with the written member. Only names starting with "Adicionar"
        /// (Adicionar and AdicionarOuAtualizarProcesso) also put the member into _membros, so only
        /// those writes make a member findable by later lookups.
        /// </summary>
        private void Gravar(string metodo, Action<Action<MembroClientePostgreSql>> setup)
            => setup(m =>
            {
                _gravados.Add((metodo, m));
                if (metodo.StartsWith("Adicionar")) _membros.Add(m);
            });

        /// <summary>
        /// Builds a request for the test shop. The fixed surname "Dias" is why expected full names
        /// read "Bia Dias" and "Carla Dias", and the punctuated Cnpj is what the painel-cliente
        /// case expects back as digits.
        /// </summary>
        private MembroClientePostgreSql Pedido(string tipo, string documento, string nome, string email, string senha = null)
            => new MembroClientePostgreSql
            {
                Tipo = tipo, MembroPaiId = _loja, Documento = documento, PrimeiroNome = nome, Sobrenome = "Dias",
                Email = email, Senha = senha, Telefone = "(11) 3344-5566", ResponsavelCadastro = "painel-lojista",
                Cnpj = "12.345.678/0001-90"
            };

        /// <summary>
        /// Seeds a member straight into _membros, bypassing Gravar, so _gravados stays empty and a
        /// test's first write is its only entry; the password is stored in the form EncryptOne
        /// produces.
        /// </summary>
        private MembroClientePostgreSql Existente()
        {
            var membro = new MembroClientePostgreSql
            {
                MembroPaiId = _loja, Documento = "11122233344", PrimeiroNome = "Old", Email = "old@loja.test",
                Emails = new[] { "old@loja.test" }, Celular = "11999990000", Senha = "antiga".EncryptOne(), Perfil = SettingsEnum.Perfil.Membro
            };
            _membros.Add(membro);
            return membro;
        }

        [Fact]
        public void Members_added_by_the_process_log_in_with_their_document_and_password()
        {
            // Both writes must reach _membros through one of the Adicionar* methods, since the
            // Single lookup below reads that list.
            _service.Adicionar(Pedido("processo", "12345678901", "Ana", "ana@loja.test", "senha-ana"));
            _service.Adicionar(Pedido("processo", "98765432100", "Bia", "bia@loja.test", "senha-bia"));

            // The document is passed with punctuation but stored as digits, so login has to strip
            // it before finding the member.
            var acesso = _service.Login("987.654.321-00", "senha-bia");

            var bia = _membros.Single(m => m.Documento == "98765432100");
            Assert.Equal("Bia Dias", bia.Nome);
            Assert.Equal(bia.Id, acesso.MemberId);
            Assert.Equal(_loja, acesso.StoreId);
            Assert.Equal("98765432100", acesso.Username);
            // ReadJwtToken only parses the token without validating it; just the unique_name and
            // email claims are checked.
            var claims = new JwtSecurityTokenHandler().ReadJwtToken(acesso.AccessToken).Claims.ToList();
            Assert.Equal("98765432100", claims.First(c => c.Type == "unique_name").Value);
            Assert.Equal(bia.Email, claims.First(c => c.Type == "email").Value);
            Assert.Equal(bia.Id, _service.Login(bia.Id).MemberId);
            // Bia's document with Ana's password must fail, so the password is matched against
            // that member, not against any stored one.
            Assert.Throws<Exception>(() => _service.Login("987.654.321-00", "senha-ana"));
        }

        [Theory]
        [InlineData("widget", "AtualizarTodos", "nova@loja.test", null, true)]
        [InlineData("painel", "AtualizarTodos", "nova@loja.test", null, false)]
        [InlineData("painel-cliente", "AtualizarTodos", "nova@loja.test", null, true)]
        [InlineData("pedido", "Atualizar", "old@loja.test", "11999990000", false)]
        [InlineData("processo", "AdicionarOuAtualizarProcesso", "nova@loja.test", null, false)]
        public void Each_source_updates_a_known_member_its_own_way(string tipo, string metodo, string email, string celular, bool peloCliente)
        {
            var existente = Existente();

            // The punctuated document matches the seeded member's digits, so every source takes
            // its update path rather than adding.
            _service.Adicionar(Pedido(tipo, "111.222.333-44", "Carla", "nova@loja.test"));

            // Exactly one write per source, checked by method name. For example, "pedido" writes
            // via Atualizar and keeps the stored e-mail and cellphone, while the other sources
            // take the request's e-mail and leave Celular null, because Pedido sets none.
            var (gravadoPor, gravado) = Assert.Single(_gravados);
            Assert.Equal(metodo, gravadoPor);
            Assert.Equal("Carla Dias", gravado.Nome);
            Assert.Equal(email, gravado.Email);
            Assert.Equal(celular, gravado.Celular);
            // Only the widget and painel-cliente sources flag the update as made by the customer.
            Assert.Equal(peloCliente, gravado.AtualizadoPorCliente);
            // Only "processo" writes a member whose Id differs from the seeded one; the other
            // sources keep the existing Id.
            Assert.Equal(tipo == "processo", gravado.Id != existente.Id);
            if (tipo == "painel-cliente") Assert.Equal("12345678000190", gravado.Cnpj);
        }

        [Theory]
        [InlineData("painel", true)]
        [InlineData("pedido", true)]
        [InlineData("widget", false)]
        [InlineData("painel-cliente", false)]
        public void Only_the_panel_and_orders_add_an_unknown_member(string tipo, bool adiciona)
        {
            var pedido = Pedido(tipo, "555.666.777-88", "Dora", "dora@loja.test");

            // Widget and customer-panel requests for an unknown document are rejected with the
            // not-found message, and nothing is stored.
            if (!adiciona)
            {
                Assert.Equal("Nenhum usuário encontrado, verifique os dados informados.", Assert.Throws<Exception>(() => _service.Adicionar(pedido)).Message);
                Assert.Empty(_membros);
                return;
            }

            // No password is supplied here, yet the stored member must have a non-blank one, so
            // the service fills it in.
            _service.Adicionar(pedido);
            var novo = Assert.Single(_membros);
            Assert.Equal("55566677788", novo.Documento);
            Assert.True(novo.Ativo);
            Assert.Equal(SettingsEnum.Perfil.Membro, novo.Perfil);
            Assert.Equal(new[] { "dora@loja.test" }, novo.Emails);
            Assert.False(string.IsNullOrWhiteSpace(novo.Senha));
        }

        [Theory]
        [InlineData("pt-br", "E-mail", "CPF/CNPJ")]
        [InlineData("en-us", "Email", "Document")]
        public void A_registration_without_email_or_document_names_the_missing_fields(string lingua, string campoEmail, string campoDocumento)
        {
            // Document and e-mail are both null; the message must name both fields in the
            // request's language.
            var pedido = Pedido("painel", null, "Eva", null);
            pedido.Language = lingua;

            var erro = Assert.Throws<Exception>(() => _service.Adicionar(pedido));

            Assert.Contains(campoEmail, erro.Message);
            Assert.Contains(campoDocumento, erro.Message);
            // Validation runs before any repository write.
            Assert.Empty(_gravados);
        }

        /// <summary>
        /// A field counts as anonymised when it holds 32 characters and differs from the MD5 of the
        /// original, so it holds neither the value nor its plain MD5 hash.
        /// </summary>
        private static bool Anonimo(string hash, string valor) => hash.Length == 32 && hash != valor.GetMd5Hash();

        [Fact]
        public void Removing_a_member_anonymises_it_and_records_it_as_removed_and_unsubscribed()
        {
            var existente = Existente();
            MembroClienteRemovido removido = null;
            MembroClienteDescadastrado descadastrado = null;
            _removidos.Setup(r => r.Adicionar(It.IsAny<MembroClienteRemovido>())).Callback<MembroClienteRemovido>(x => removido = x);
            _descadastrados.Setup(r => r.Adicionar(It.IsAny<MembroClienteDescadastrado>())).Callback<MembroClienteDescadastrado>(x => descadastrado = x);

            // The punctuated document reaches the seeded member, which is stored as digits.
            _service.Remover(new MembroClientePostgreSql { Documento = "111.222.333-44", MembroPaiId = _loja });

            // Remover receives the member with its e-mail and cellphone replaced, Ativo off and no
            // e-mails left.
            _repo.Verify(r => r.Remover(It.Is<MembroClientePostgreSql>(m =>
                Anonimo(m.Email, "old@loja.test") && Anonimo(m.Celular, "11999990000") && !m.Ativo && m.Emails.Length == 0)));
            // The removal record keeps the real document and the shop id as strings, while the
            // unsubscribe record keeps the e-mail as it was before anonymising.
            Assert.Equal("11122233344", removido.Document);
            Assert.Equal(_loja.ToString(), removido.StoreId);
            Assert.Equal("old@loja.test", descadastrado.Email);
            Assert.Equal(existente.Id.ToString(), descadastrado.Id);
            // The responsible-user text must end in 32 lowercase hex characters, and that value
            // must be an anonymised form of the document.
            Assert.Matches("^Usuário responsável pelo dado: [0-9a-f]{32}$", descadastrado.AccountManager);
            Assert.True(Anonimo(descadastrado.AccountManager.Split(' ').Last(), "11122233344"));
            // An unknown document makes Remover throw.
            Assert.Throws<Exception>(() => _service.Remover(new MembroClientePostgreSql { Documento = "000.000.000-00", MembroPaiId = _loja }));
        }

        [Fact]
        public void Updating_phone_and_birthday_cleans_the_document_and_phone()
        {
            // The document and the cellphone both arrive punctuated and must be reduced to digits
            // before the two repository updates.
            _service.AtualizarDataAniversarioCelular(new MembroClientePostgreSql
            {
                Documento = "111.222.333-44", MembroPaiId = _loja, Celular = "(11) 98888-7777",
                DataNascimento = new DateTime(1990, 5, 17), ResponsavelAlteracao = "widget"
            });

            _repo.Verify(r => r.AtualizarCelular(It.Is<MembroClientePostgreSql>(m => m.Documento == "11122233344" && m.Celular == "11988887777" && m.ResponsavelAlteracao == "widget")));
            // The birth date goes through its own repository call, separate from AtualizarCelular.
            _repo.Verify(r => r.AtualizarDataNascimento(It.Is<MembroClientePostgreSql>(m => m.DataNascimento == new DateTime(1990, 5, 17))));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData("111.222.333-44", false)]
        public void Updates_need_the_document_and_the_shop(string documento, bool comLoja)
        {
            // The first case lacks the document and the second lacks the shop (Guid.Empty); either
            // gap makes both updates throw.
            var membro = new MembroClientePostgreSql { Documento = documento, MembroPaiId = comLoja ? _loja : Guid.Empty, Email = "x@loja.test" };

            Assert.Throws<Exception>(() => _service.AtualizarEmail(membro));
            Assert.Throws<Exception>(() => _service.AtualizarCelular(membro));
            // The checks run before the repository is reached.
            _repo.Verify(r => r.AtualizarEmail(It.IsAny<MembroClientePostgreSql>()), Times.Never);
            _repo.Verify(r => r.AtualizarCelular(It.IsAny<MembroClientePostgreSql>()), Times.Never);
        }

        [Fact]
        public void The_report_filters_a_birthday_as_that_whole_day_and_pages_with_the_repository_total()
        {
            Existente();
            // Listar ignores the filter and returns the one seeded member, so Returned is 1, while
            // the total comes from ObterTotal.
            _repo.Setup(r => r.Listar(It.IsAny<MembroClientePostgreSql>())).Returns(_membros);
            _repo.Setup(r => r.ObterTotal(It.IsAny<MembroClientePostgreSql>())).Returns(42);
            // The 15:00 birthday and the mixed-case e-mail are normalised on this same object,
            // which the asserts below read back.
            var filtro = new MembroClientePostgreSql { MembroPaiId = _loja, Email = "OLD@Loja.test", DataNascimento = new DateTime(1990, 5, 17, 15, 0, 0), Limit = 20, Offset = 40 };

            var resultado = _service.ListarRelatorio(filtro);

            // The date becomes the span from 00:00:00 to 23:59:59 of that day.
            Assert.Equal(new DateTime(1990, 5, 17, 0, 0, 0), filtro.DataInicio);
            Assert.Equal(new DateTime(1990, 5, 17, 23, 59, 59), filtro.DataFim);
            Assert.Equal("old@loja.test", filtro.Email);
            // Limit and Offset are echoed from the filter: the third page of 20 here, out of 42 in
            // total.
            Assert.Equal((42L, 20L, 40L, 1L), (resultado.Total, resultado.Limit, resultado.Offset, resultado.Returned));
        }

        [Theory]
        [InlineData("", "Nenhum e-mail informado.")]
        [InlineData("sem-senha@loja.test", "Usuário não cadastrado.")]
        [InlineData("ninguem@loja.test", "Usuário não cadastrado.")]
        public void Finding_by_email_needs_an_email_and_a_complete_member(string email, string mensagem)
        {
            // This stored member has an e-mail but no password. The lookup mock finds it by
            // e-mail, yet the service must reject it with the same message it gives for an unknown
            // address.
            _membros.Add(new MembroClientePostgreSql { MembroPaiId = _loja, Documento = "22233344455", Email = "sem-senha@loja.test" });

            var erro = Assert.Throws<Exception>(() => _service.ObterPorEmail(new MembroClientePostgreSql { MembroPaiId = _loja, Email = email }));

            Assert.Equal(mensagem, erro.Message);
        }
    }
}
