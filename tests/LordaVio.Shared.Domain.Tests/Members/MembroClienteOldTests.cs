/*
 * Tests the legacy member service and its side services, each wired to Moq mocks of the Mongo,
 * PostgreSQL and SQL repositories, checking both the calls the services make and the results they
 * return. The constructor builds one member service whose removed-member service shares the
 * _removidos mock. Tests that need other repositories create them locally. Most tests configure
 * what a mock returns for a given query shape and then verify how the service normalised its
 * input: bare-digit documents, lowercase emails, encrypted passwords and a day-and-month birthday
 * number. The last two tests cover the LGPD listing, which joins members with shop data.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using MongoDB.Bson;
using Moq;
using Newtonsoft.Json;
using Xunit;
using Mongo = LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>Legacy member registry, its side stores and LGPD listing.</summary>
    public class MembroClienteOldTests
    {
        /// <summary>
        /// A fresh Guid per test instance; the service sees it as a Guid in the login, report and
        /// Mongo-copy calls, and as the string _loja in repository queries.
        /// </summary>
        private readonly Guid _lojaId = Guid.NewGuid();
        private readonly string _loja;
        private readonly Mock<Mongo.IMembroClienteRepository> _repo = new Mock<Mongo.IMembroClienteRepository>();
        private readonly Mock<Mongo.IMembroClienteRemovidoRepository> _removidos = new Mock<Mongo.IMembroClienteRemovidoRepository>();
        private readonly Mock<Sql.IMotorDePontoRepository> _motor = new Mock<Sql.IMotorDePontoRepository>();
        private readonly MembroClienteService _service;

        public MembroClienteOldTests()
        {
            _loja = _lojaId.ToString();
            // The removed-member service is built on the same _removidos mock that the
            // removed-document tests configure.
            _service = new MembroClienteService(_repo.Object, new MembroClienteRemovidoService(_removidos.Object), _motor.Object);
        }

        /// <summary>
        /// The password is stored already encrypted, so login lookups can match on
        /// "s3nha".EncryptOne(). Sex 2 appears as "Feminino" in the LGPD listing, and the lowercase
        /// full name matches what Adicionar stores.
        /// </summary>
        private MembroCliente Membro(string documento, string email, string senha = "s3nha", string loja = null)
            => new MembroCliente
            {
                Id = Guid.NewGuid().ToString(), StoreId = loja ?? _loja, Document = documento, Email = email, Password = senha.EncryptOne(),
                Firstname = "Ana", Lastname = "Dias", Name = "ana dias", Sex = 2
            };

        /// <summary>
        /// With the default day and month, BirthdateDayMonth is day*100+month, so 17 May gives 1705
        /// and 3 December gives 312.
        /// </summary>
        private static MembroCliente Nascido(string nome, int ano, int mes = 5, int dia = 17)
            => new MembroCliente { Firstname = nome, Birthdate = new DateTime(ano, mes, dia) };

        [Fact]
        public void The_birthday_export_keeps_the_members_born_that_day_with_a_real_year()
        {
            // The query carries the store and 1705, which come from the 17 May argument, with
            // paging 0 and 100. Bia, born 2020, and Dan, who has no birthdate, are in the page but
            // must be dropped.
            _repo.Setup(r => r.ListarPaginado(It.Is<MembroCliente>(q => q.StoreId == _loja && q.BirthdateDayMonth == 1705), 0, 100))
                .Returns(new List<MembroCliente> { Nascido("Ana", 1990), Nascido("Bia", 2020), Nascido("Caio", 1985), new MembroCliente { Firstname = "Dan" } });

            // Only the day and month of this date reach the filter; the year 2024 plays no part in
            // the query.
            var exportados = _service.ExportarAniversariantes(_loja, new DateTime(2024, 5, 17), 0, 100);

            Assert.Equal(new[] { "Ana", "Caio" }, exportados.Select(x => x.Firstname));
        }

        [Fact]
        public void Login_checks_the_encrypted_password_and_a_login_by_id_uses_the_stored_one()
        {
            var membro = Membro("12345678901", "ana@loja.test");
            // Login strips the punctuation from the document, encrypts the password and asks for
            // Profile 3; any other query falls through to Moq's default null.
            _repo.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.Document == "12345678901" && q.Password == "s3nha".EncryptOne() && q.Profile == 3))).Returns(membro);
            // LoginPorId looks the member up by Id alone, with Document left null.
            _repo.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.Id == membro.Id && q.Document == null))).Returns(membro);

            var acesso = _service.Login("123.456.789-01", "s3nha");

            // The string ids come back parsed as Guids, and Username is the bare-digit document.
            Assert.Equal((Guid.Parse(membro.Id), _lojaId, "12345678901"), (acesso.MemberId, acesso.StoreId, acesso.Username));
            // The token is only read, not validated; its unique_name claim carries the member id.
            Assert.Equal(membro.Id, new JwtSecurityTokenHandler().ReadJwtToken(acesso.AccessToken).Claims.First(c => c.Type == "unique_name").Value);
            Assert.Equal(acesso.MemberId, _service.LoginPorId(membro.Id).MemberId);
            // A wrong password makes the encrypted value differ, the lookup returns null, and
            // Login throws a plain Exception.
            Assert.Throws<Exception>(() => _service.Login("123.456.789-01", "outra"));
            // This flips the same instance the mock returns, so the next login finds the member
            // but refuses it as inactive.
            membro.Active = false;
            Assert.Throws<Exception>(() => _service.Login("123.456.789-01", "s3nha"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Adding_refuses_a_registered_member_and_normalises_a_new_one(bool validarPorEmail)
        {
            // The existing member is found by store plus document or email. When validarPorEmail
            // is true, the rejected input uses a different document, so only the email can make it
            // a duplicate.
            _repo.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.StoreId == _loja && (q.Document == "12345678901" || q.Email == "ana@loja.test"))))
                .Returns(Membro("12345678901", "ana@loja.test"));
            // Raw form input with a punctuated document, a plain password, a formatted phone and
            // an Id of "1", which is not a Guid.
            MembroCliente Novo(string documento, string email) => new MembroCliente
            {
                StoreId = _loja, Document = documento, Email = email, ValidateEmail = validarPorEmail, Firstname = "Bia", Lastname = "Dias",
                Id = "1", AccountManager = "painel", Password = "s3nha", Birthdate = new DateTime(1990, 5, 17), Cellphone = "(11) 98888-7777"
            };

            var erro = Assert.Throws<Exception>(() => _service.Adicionar(Novo(validarPorEmail ? "111.111.111-11" : "123.456.789-01", "ana@loja.test")));
            // Neither this document nor this email matches the setup, so Obter returns null and
            // the insert goes ahead.
            _service.Adicionar(Novo("987.654.321-00", "Bia@Loja.test"));

            Assert.Equal("Registro já cadastrado.", erro.Message);
            _repo.Verify(r => r.Adicionar(It.IsAny<MembroCliente>()), Times.Once);
            // Normalisation: digits only, lowercase email, Name built from the lowercased first
            // and last names, encrypted password, 1705 from 17 May, a digits-only phone, Profile
            // 3, and the Id "1" replaced by one that passes Wiring.EGuid.
            _repo.Verify(r => r.Adicionar(It.Is<MembroCliente>(m => m.Document == "98765432100" && m.Email == "bia@loja.test" && m.Name == "bia dias"
                && m.Password == "s3nha".EncryptOne() && m.BirthdateDayMonth == 1705 && m.Cellphone == "11988887777" && m.Profile == 3 && Wiring.EGuid(m.Id))));
        }

        [Fact]
        public void A_member_updated_by_hand_is_changed_only_by_the_member_and_keeps_its_emails_and_codes()
        {
            var membro = Membro("12345678901", "ana@loja.test");
            // UpdatedManual marks the stored member as edited by hand, which blocks updates not
            // flagged as coming from the member.
            membro.UpdatedManual = "painel";
            membro.Emails = new[] { "ana@loja.test" };
            membro.Code = new[] { "A1" };
            _repo.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.StoreId == _loja && q.Document == "12345678901"))).Returns(membro);
            var alteracao = new MembroCliente
            {
                StoreId = _loja, Document = "123.456.789-01", Firstname = "Ana", Lastname = "Lima", Email = "ana.lima@loja.test",
                Code = new[] { "B2" }, Cellphone = "(11) 97777-6666", AccountManager = "widget"
            };

            // The refused call must not write; Times.Once below confirms that only the flagged
            // call reached Atualizar.
            Assert.Equal("Cliente atualizado manualmente: somente o próprio cliente pode alterar estes dados.",
                Assert.Throws<Exception>(() => _service.Atualizar(alteracao)).Message);
            alteracao.UpdatedByClient = true;
            _service.Atualizar(alteracao);

            // On update, the new email and code are appended after the stored ones instead of
            // replacing them, and the incoming AccountManager "widget" is recorded in
            // AnswerChange.
            _repo.Verify(r => r.Atualizar(It.Is<MembroCliente>(m => m.Name == "ana lima" && m.Cellphone == "11977776666" && m.AnswerChange == "widget"
                && m.Emails.SequenceEqual(new[] { "ana@loja.test", "ana.lima@loja.test" }) && m.Code.SequenceEqual(new[] { "A1", "B2" }))), Times.Once);
        }

        [Fact]
        public void Accepting_the_lgpd_terms_records_who_accepted_and_needs_a_known_member()
        {
            _repo.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.StoreId == _loja && q.Document == "12345678901"))).Returns(Membro("12345678901", "ana@loja.test"));

            _service.AceiteLgpd(new MembroCliente { StoreId = _loja, Document = "123.456.789-01", AccordingToLgpd = true, AnswerChange = "site", AccountManager = "ana" });

            // AnswerChange keeps the given text, adds a newline, then the acceptor and " - "; the
            // text after that is not asserted.
            _repo.Verify(r => r.Atualizar(It.Is<MembroCliente>(m => m.AccordingToLgpd && m.AnswerChange.StartsWith("site" + Environment.NewLine + "ana - "))));
            // Document "999" matches no setup, so Obter returns null and acceptance is refused.
            Assert.Equal("Nenhum registro encontrado.", Assert.Throws<Exception>(() => _service.AceiteLgpd(new MembroCliente { StoreId = _loja, Document = "999" })).Message);
        }

        [Fact]
        public void Normalising_fills_the_birthday_day_and_month_of_every_page()
        {
            // The catch-all empty page is set first because Moq prefers the latest matching setup;
            // the specific pages below override it, and the empty page at skip 20000 ends the
            // loop.
            _repo.Setup(r => r.Listar(It.IsAny<MembroCliente>(), It.IsAny<int>(), It.IsAny<int>())).Returns(new List<MembroCliente>());
            _repo.Setup(r => r.Listar(It.IsAny<MembroCliente>(), 0, 10000)).Returns(new List<MembroCliente> { Nascido("Ana", 1990), new MembroCliente { Firstname = "Sem data" } });
            _repo.Setup(r => r.Listar(It.IsAny<MembroCliente>(), 10000, 10000)).Returns(new List<MembroCliente> { Nascido("Caio", 1985, 12, 3) });
            var dias = new List<int>();
            // Records the day-and-month value of each member written back, in call order.
            _repo.Setup(r => r.Atualizar(It.IsAny<MembroCliente>())).Callback<MembroCliente>(m => dias.Add(m.BirthdateDayMonth));

            _service.NormalizacaoRegistros();

            // Every member is rewritten, including the one with no birthdate, which gets 0; 17 May
            // gives 1705 and 3 December gives 312.
            Assert.Equal(new[] { 1705, 0, 312 }, dias);
        }

        [Fact]
        public void The_inactive_customers_report_joins_the_points_engine_with_the_members()
        {
            // This date is passed as DataCadastro and must come out as DataUltimaCompra.
            var ultimaCompra = new DateTime(2024, 1, 10);
            // The engine is queried by the Guid store id; the Premios values 45 and 90 surface as
            // UltimaCompraEmDias.
            _motor.Setup(r => r.ListarClientesInativosPorLoja(_lojaId)).Returns(new[]
            {
                new MotorDePonto { Documento = "12345678901", DataCadastro = ultimaCompra, Premios = 45 },
                new MotorDePonto { Documento = "99999999999", DataCadastro = ultimaCompra, Premios = 90 }
            });
            _repo.Setup(r => r.Listar(It.Is<MembroCliente>(q => q.StoreId == _loja))).Returns(new List<MembroCliente> { Membro("12345678901", "ana@loja.test") });

            var relatorio = _service.RelatorioClientesInativos(_lojaId);

            // The engine row with no matching member is still reported, with a null email and
            // name; the order follows the engine rows.
            Assert.Equal(new[] { ("ana@loja.test", "ana dias", 45), (null, null, 90) }, relatorio.Select(x => (x.Email, x.Nome, x.UltimaCompraEmDias)));
            Assert.All(relatorio, x => Assert.Equal(ultimaCompra, x.DataUltimaCompra));
        }

        // The side stores.

        private static MembroClienteLocal Local(int cadastro, int sexo, int nascimento)
            => new MembroClienteLocal { Objeto = JsonConvert.SerializeObject(new MembroCliente { Document = "1", Sex = sexo, Birthdate = new DateTime(nascimento, 3, 1), DateRegister = new DateTime(cadastro, 6, 1) }) };

        [Fact]
        public void The_local_copy_report_counts_each_year_by_sex_and_averages_the_adults_age()
        {
            var local = new Mock<PostgreSql.IMembroClienteLocalRepository>();
            // Listar is called with 100000 and 0. Three members registered in 2019 (one of sex 1
            // born 1989, two of sex 2 born 1999 and 2012) and one registered in 2020 (sex 1, born
            // 1980).
            local.Setup(r => r.Listar(100000, 0)).Returns(new[] { Local(2019, 1, 1989), Local(2019, 2, 1999), Local(2019, 2, 2012), Local(2020, 1, 1980) });

            var relatorio = new MembroClienteLocalService(local.Object).Relatorio().Relatorio;

            // One entry per year from 2019 to the current year, including years with no data.
            Assert.Equal(Enumerable.Range(2019, DateTime.Now.Year - 2018), relatorio.Select(x => x.Year));
            Assert.Equal(new[] { (1, 1), (2, 2) }, relatorio[0].TotalSex.OrderBy(x => x.Sex).Select(x => (x.Sex, x.Total)));
            // Ages count from the registration year: 2019-1989=30 and 2019-1999=20 average to 25.
            // The member born 2012, aged 7, is counted by sex but left out of the average.
            Assert.Equal(50 / 2, relatorio[0].AverageAge);
            // 2020 has one member of sex 1 aged 2020-1980=40.
            Assert.Equal((1, 1, 40), (relatorio[1].TotalSex.Single().Sex, relatorio[1].TotalSex.Single().Total, relatorio[1].AverageAge));
            Assert.All(relatorio.Skip(2), x => Assert.Equal((0, 0), (x.TotalSex.Count, x.AverageAge)));
        }

        [Fact]
        public void Removed_documents_are_recorded_one_by_one_with_an_id_of_document_and_shop()
        {
            var gravados = new List<MembroClienteRemovido>();
            _removidos.Setup(r => r.Adicionar(It.IsAny<MembroClienteRemovido>())).Callback<MembroClienteRemovido>(gravados.Add);
            var service = new MembroClienteRemovidoService(_removidos.Object);

            // One request can carry several punctuated documents separated by commas and newlines;
            // the trailing empty entry must be skipped.
            service.Adicionar(new MembroClienteRemovido { StoreId = _loja, AccountManager = "suporte", Document = "123.456.789-01, 987.654.321-00\n," });
            service.Adicionar(new MembroClienteRemovido { StoreId = "outra-loja", AccountManager = "suporte", Document = "12345678901" });

            Assert.Equal(new[] { "12345678901", "98765432100", "12345678901" }, gravados.Select(x => x.Document));
            Assert.Equal(new[] { _loja, _loja, "outra-loja" }, gravados.Select(x => x.StoreId));
            // The Id is the MD5 of "document:<digits>|storeId:<store>", so the same document in
            // another shop gets its own record.
            Assert.Equal($"document:12345678901|storeId:{_loja}".GetMd5Hash(), gravados[0].Id);
            Assert.Equal(3, gravados.Select(x => x.Id).Distinct().Count());
            Assert.All(gravados, x => Assert.True(x.Active));
        }

        [Theory]
        [InlineData(null, "suporte", "123", "Desculpe nenhuma loja encontrada, contate o suporte.")]
        [InlineData("loja", null, "123", "Informe o responsável pelo cadastro")]
        [InlineData("loja", "suporte", " ", "Documento inválido ou não informado (CPF e/ou CNPJ).")]
        public void A_removed_document_needs_its_shop_manager_and_document(string loja, string responsavel, string documento, string mensagem)
        {
            // Each row breaks one rule, checked as shop, then manager, then document; a blank
            // document counts as missing.
            var erro = Assert.Throws<Exception>(() => new MembroClienteRemovidoService(_removidos.Object)
                .Adicionar(new MembroClienteRemovido { StoreId = loja, AccountManager = responsavel, Document = documento }));

            Assert.Equal(mensagem, erro.Message);
            _removidos.Verify(r => r.Adicionar(It.IsAny<MembroClienteRemovido>()), Times.Never);
        }

        [Fact]
        public void Taking_back_a_removed_document_deletes_its_record()
        {
            var removido = new MembroClienteRemovido { StoreId = _loja, Document = "12345678901" };
            // The lookup uses the bare-digit document, so Remove strips the punctuation first.
            _removidos.Setup(r => r.Obter(It.Is<MembroClienteRemovido>(q => q.StoreId == _loja && q.Document == "12345678901"))).Returns(removido);
            var service = new MembroClienteRemovidoService(_removidos.Object);

            service.Remove(_loja, "123.456.789-01");

            // The delete goes by the stored record's Mongo _id, not by document.
            _removidos.Verify(r => r.Deletar(removido._id));
            Assert.Equal("Nenhum registro encontrado.", Assert.Throws<Exception>(() => service.Remove(_loja, "000.000.000-00")).Message);
        }

        [Fact]
        public void Unsubscribed_emails_need_shop_manager_and_email_and_the_sql_ones_migrate_to_mongo()
        {
            var descadastrados = new Mock<Mongo.IMembroClienteDescadastradoRepository>();
            var contatos = new Mock<Sql.IContatoDescadastradoRepository>();
            var contato = new ContatoDescadastrado { Id = Guid.NewGuid(), Email = "ana@loja.test", MembroPaiId = _lojaId, Removido = true, Ativo = true, ResponsavelCadastro = "suporte" };
            contatos.Setup(r => r.Listar(It.IsAny<ContatoDescadastrado>())).Returns(new[] { contato });
            var service = new MembroClienteDescadastradoService(descadastrados.Object, contatos.Object);

            Assert.Equal("Nenhum e-mail encontrado.", Assert.Throws<Exception>(() =>
                service.Adicionar(new MembroClienteDescadastrado { StoreId = _loja, AccountManager = "suporte" })).Message);
            // The Id "sem-guid" is replaced by a Guid, and DateRegister is set (both checked
            // below).
            service.Adicionar(new MembroClienteDescadastrado { StoreId = _loja, AccountManager = "suporte", Email = "bia@loja.test", Id = "sem-guid" });
            // Migration reads every SQL contact and writes them to Mongo as one list in a single
            // Adicionar call.
            service.MigrarDoSqlParaMongo();

            descadastrados.Verify(r => r.Adicionar(It.Is<MembroClienteDescadastrado>(x => x.Email == "bia@loja.test" && Wiring.EGuid(x.Id) && x.DateRegister != default)));
            // Mapping: the contact Guid becomes Id, MembroPaiId becomes StoreId, Removido becomes
            // Removed and ResponsavelCadastro becomes AccountManager.
            descadastrados.Verify(r => r.Adicionar(It.Is<IList<MembroClienteDescadastrado>>(l => l.Single().Id == contato.Id.ToString()
                && l.Single().StoreId == _loja && l.Single().Email == "ana@loja.test" && l.Single().Removed && l.Single().AccountManager == "suporte")));
        }

        [Fact]
        public void An_unsubscribed_email_removed_from_one_shop_stays_unsubscribed_in_the_other()
        {
            var guardados = new List<MembroClienteDescadastrado>();
            var descadastrados = new Mock<Mongo.IMembroClienteDescadastradoRepository>();
            descadastrados.Setup(r => r.Adicionar(It.IsAny<MembroClienteDescadastrado>())).Callback<MembroClienteDescadastrado>(guardados.Add);
            // An in-memory store: Obter matches store and email exactly, so lookups only work if
            // the service lowercases the email.
            descadastrados.Setup(r => r.Obter(It.IsAny<MembroClienteDescadastrado>())).Returns<MembroClienteDescadastrado>(f => guardados.FirstOrDefault(x => x.StoreId == f.StoreId && x.Email == f.Email));
            // Deletar drops every stored entry with that _id, so the other shop's entry survives
            // only if its _id differs.
            descadastrados.Setup(r => r.Deletar(It.IsAny<ObjectId>())).Callback<ObjectId>(id => guardados.RemoveAll(x => x._id == id));
            // The SQL repository is null because adding, removing and reading never reach it.
            var service = new MembroClienteDescadastradoService(descadastrados.Object, null);
            var outraLoja = Guid.NewGuid().ToString();
            foreach (var loja in new[] { _loja, outraLoja })
                service.Adicionar(new MembroClienteDescadastrado { StoreId = loja, AccountManager = "suporte", Email = "ana@loja.test" });

            // The mixed-case email must be lowercased to match the stored one.
            service.Remove(_loja, "Ana@Loja.test");

            Assert.Null(service.ObterPor(_loja, "ana@loja.test"));
            Assert.NotNull(service.ObterPor(outraLoja, "ana@loja.test"));
        }

        [Fact]
        public void The_mongo_copy_finds_an_active_member_by_shop_and_email()
        {
            var local = new Mock<Mongo.IMembroClienteLocalRepository>();
            var membro = Membro("12345678901", "ana@loja.test");
            membro.Birthdate = new DateTime(1990, 5, 17);
            local.Setup(r => r.Obter(It.Is<MembroCliente>(q => q.StoreId == _loja && q.Email == "ana@loja.test"))).Returns(membro);
            var service = new MembroClienteLocalMongoService(local.Object);

            // The Guid store id and the mixed-case email are turned into the string and lowercase
            // query above; BirthdateDescription is formatted as dd/MM/yyyy.
            Assert.Equal("17/05/1990", service.ObterPorEmail(_lojaId, "Ana@Loja.test").BirthdateDescription);
            // The same record with a null Password is refused.
            membro.Password = null;
            Assert.Throws<Exception>(() => service.ObterPorEmail(_lojaId, "ana@loja.test"));
            Assert.Equal("Nenhum e-mail encontrado.", Assert.Throws<Exception>(() => service.ObterPorEmail(_lojaId, " ")).Message);
        }

        // The LGPD listing.

        [Fact]
        public void The_lgpd_listing_gathers_a_person_s_data_in_every_shop()
        {
            var outraLoja = Guid.NewGuid();
            var lojasSql = new Mock<Sql.ILojaRepository>();
            lojasSql.Setup(r => r.ObterPorId(_lojaId)).Returns(new Loja { Id = _lojaId, RazaoSocial = "Loja Um", Cnpj = "11222333000144" });
            lojasSql.Setup(r => r.ObterPorId(outraLoja)).Returns(new Loja { Id = outraLoja, RazaoSocial = "Loja Dois", Cnpj = "55666777000188" });
            var homem = Membro("12345678901", "ana@loja.test", loja: outraLoja.ToString());
            homem.Sex = 1;
            // The document lookup runs across all shops, with StoreId left null.
            _repo.Setup(r => r.Listar(It.Is<MembroCliente>(q => q.Document == "12345678901" && q.StoreId == null)))
                .Returns(new List<MembroCliente> { Membro("12345678901", "ana@loja.test"), homem, Membro("12345678901", "x@loja.test", loja: "sem-loja") });
            var lgpd = new LgpdService(_service, Wiring.LojaOld(lojasSql.Object));

            var dados = lgpd.Listar("cpf", "123.456.789-01").LgpdDadosLoja.ToList();

            // One entry per known shop, in listing order, with the company name and CNPJ from the
            // SQL shop, and Sex 2 and 1 shown as "Feminino" and "Masculino".
            Assert.Equal(new[] { ("Loja Um", "11222333000144", "Feminino"), ("Loja Dois", "55666777000188", "Masculino") }, dados.Select(x => (x.CompanyName, x.CnpjCompany, x.Sex)));
            Assert.Equal(new[] { _loja, outraLoja.ToString() }, dados.Select(x => x.StoreId));
            Assert.All(dados, x => Assert.StartsWith($"Seus dados cadastrados para a loja {x.CompanyName}, são estes.", x.Note));
        }

        [Fact]
        public void The_lgpd_listing_by_email_looks_up_the_lowercase_email_and_an_unknown_kind_lists_nothing()
        {
            var lojasSql = new Mock<Sql.ILojaRepository>();
            lojasSql.Setup(r => r.ObterPorId(_lojaId)).Returns(new Loja { Id = _lojaId, RazaoSocial = "Loja Um" });
            // The email listing queries with the lowercase form of the input.
            _repo.Setup(r => r.Listar(It.Is<MembroCliente>(q => q.Email == "ana@loja.test"))).Returns(new List<MembroCliente> { Membro("12345678901", "ana@loja.test") });
            var lgpd = new LgpdService(_service, Wiring.LojaOld(lojasSql.Object));

            Assert.Equal("ana@loja.test", lgpd.Listar("email", "Ana@Loja.TEST").LgpdDadosLoja.Single().Email);
            // A kind other than "cpf" or "email" lists nothing rather than throwing.
            Assert.Empty(lgpd.Listar("telefone", "11999990000").LgpdDadosLoja);
        }
    }
}
