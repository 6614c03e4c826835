/*
 * Tests for services that keep a shop's content and settings: the regulation, help and privacy
 * pages, commemorative dates, partner scripts, translated words, communication switches, CDN
 * files, and partner details. Most tests back a repository mock with an in-memory list or a
 * captured entity, so a later read sees what an earlier save wrote. The CDN test uses no mock: it
 * writes real files under the cdn_local folder and builds URLs from url_cdn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.ResourceManager;
using Moq;
using Newtonsoft.Json;
using Npgsql;
using Xunit;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>A shop's content pages and settings.</summary>
    public class LojaConteudoTests
    {
        private readonly Guid _loja = Guid.NewGuid();

        [Fact]
        public void The_regulation_help_and_lgpd_pages_are_each_saved_over_the_shop_s_pages()
        {
            // The shop's one stored page set, starting with old values in every field.
            var paginas = new List<LojaDetalhePostgreSql>
            {
                new LojaDetalhePostgreSql { MembroPaiId = _loja, ResponsavelCadastro = "cadastro", Regulamento = "r0", RegulamentoUsa = "ru0", Ajuda = "a0", AjudaUsa = "au0", Lgpd = "l0", GdprUsa = "g0" }
            };
            var repo = new Mock<PostgreSql.ILojaDetalheRepository>();
            // Obter returns a JSON copy of the stored page for the queried shop. Each service call
            // therefore works on its own object, as if freshly loaded.
            repo.Setup(r => r.Obter(It.IsAny<LojaDetalhePostgreSql>())).Returns((LojaDetalhePostgreSql q) =>
                JsonConvert.DeserializeObject<LojaDetalhePostgreSql>(JsonConvert.SerializeObject(paginas.FirstOrDefault(p => p.MembroPaiId == q.MembroPaiId))));
            // Adicionar replaces the stored page. Each save must therefore carry forward the
            // fields it does not change, or earlier pages would be lost.
            repo.Setup(r => r.Adicionar(It.IsAny<LojaDetalhePostgreSql>())).Callback((LojaDetalhePostgreSql d) => paginas[0] = d);
            var service = new LojaDetalheService(repo.Object, Wiring.Regras(Wiring.TabelaDeRegras(new List<RegrasPostgreSql>()).Object, Mock.Of<PostgreSql.ILojaDadosFinanceiroRepository>()));

            // Each call sets only its own pair of fields, from the view model's English names.
            service.AdicionarRegulamento(new LojaDetalheViewModel { StoreId = _loja, Regulations = "<p>Regras</p>", RegulationsUsa = "<p>Rules</p>", AccountManager = "dona" });
            service.AdicionarAjuda(new LojaDetalheViewModel { StoreId = _loja, Help = "<p>Ajuda</p>", HelpUsa = "<p>Help</p>", AccountManager = "dona" });
            service.AdicionarLgpd(new LojaDetalheViewModel { StoreId = _loja, Lgpd = "<p>LGPD</p>", GdprUsa = "<p>GDPR</p>", AccountManager = "suporte" });

            var pagina = service.Obter(new LojaDetalheViewModel { StoreId = _loja });
            // After three separate saves, all six fields hold the new values, so no save wiped
            // another's.
            Assert.Equal(("<p>Regras</p>", "<p>Rules</p>", "<p>Ajuda</p>", "<p>Help</p>", "<p>LGPD</p>", "<p>GDPR</p>"),
                (pagina.Regulamento, pagina.RegulamentoUsa, pagina.Ajuda, pagina.AjudaUsa, pagina.Lgpd, pagina.GdprUsa));
            // ResponsavelAlteracao is from the last save; ResponsavelCadastro keeps its original
            // value.
            Assert.Equal(("suporte", "cadastro"), (pagina.ResponsavelAlteracao, pagina.ResponsavelCadastro));
            repo.Verify(r => r.Adicionar(It.IsAny<LojaDetalhePostgreSql>()), Times.Exactly(3));
        }

        [Fact]
        public void A_commemorative_date_is_keyed_by_its_day_and_month_and_needs_a_name()
        {
            var repo = new Mock<PostgreSql.ILojaDatasComemorativaRepository>();
            var service = new LojaDatasComemorativaService(repo.Object);
            // Same shop, points and responsible person; only the name and date vary.
            LojaDatasComemorativaViewModel Data(string nome, DateTime data)
                => new LojaDatasComemorativaViewModel { StoreId = _loja, Name = nome, CommemorativeDate = data, Points = 50, AccountManager = "painel" };

            service.Adicionar(Data("Dia dos Namorados", new DateTime(2024, 6, 12)));
            service.Adicionar(Data("Natal", new DateTime(2024, 12, 25)));

            // Chave is day × 100 + month: 12 June gives 12 × 100 + 6 = 1206, and 25 December gives
            // 2512. The year plays no part.
            Assert.Equal(new[] { 1206L, 2512L }, repo.Invocations.Select(i => ((LojaDatasComemorativaPostgreSql)i.Arguments[0]).Chave));
            // A default DateTime counts as no date.
            Assert.Equal("Informe a data comemorativa.", Assert.Throws<Exception>(() => service.Adicionar(Data("Sem data", default))).Message);
            // A whitespace-only name counts as missing.
            Assert.Equal("Campo obrigatório não informado: Nome.", Assert.Throws<Exception>(() => service.Adicionar(Data(" ", new DateTime(2024, 3, 8)))).Message);
        }

        [Fact]
        public void A_partner_script_replaces_the_shop_s_script_for_that_partner()
        {
            var parceiro = Guid.NewGuid();
            var salvo = new LojaScriptPostgreSql { MembroPaiId = _loja, ParceiroId = parceiro, Script = "<script>v1</script>", ResponsavelCadastro = "painel" };
            var repo = new Mock<PostgreSql.ILojaScriptRepository>();
            // Lookup is by shop and partner together.
            repo.Setup(r => r.Obter(It.Is<LojaScriptPostgreSql>(q => q.MembroPaiId == _loja && q.ParceiroId == parceiro))).Returns(salvo);
            var service = new LojaScriptService(repo.Object);

            service.Adicionar(new LojaScriptViewModel { StoreId = _loja, PartnerId = parceiro, Script = "<script>v2</script>", ScriptId = "s2", AccountManager = "suporte" });
            service.Adicionar(new LojaScriptViewModel { StoreId = _loja, PartnerId = Guid.NewGuid(), Script = "<script>outro</script>", AccountManager = "suporte" });

            // For a partner the shop already has, the saved entity is updated in place.
            // AccountManager becomes ResponsavelAlteracao.
            repo.Verify(r => r.Adicionar(It.Is<LojaScriptPostgreSql>(s => s == salvo && s.Script == "<script>v2</script>" && s.ScriptId == "s2" && s.ResponsavelAlteracao == "suporte")));
            // For another partner, a new entity is created, with AccountManager as
            // ResponsavelCadastro.
            repo.Verify(r => r.Adicionar(It.Is<LojaScriptPostgreSql>(s => s != salvo && s.Script == "<script>outro</script>" && s.ResponsavelCadastro == "suporte")));
            // PartnerId left at its default Guid.Empty counts as missing.
            Assert.Equal("Campo obrigatório não informado: Parceiro Id.", Assert.Throws<Exception>(() =>
                service.Adicionar(new LojaScriptViewModel { StoreId = _loja, AccountManager = "suporte" })).Message);
        }

        [Fact]
        public void A_new_word_is_kept_under_its_shop_and_listed_with_it()
        {
            var palavras = new List<LinguasPostgreSql>();
            var repo = new Mock<PostgreSql.ILinguasRepository>();
            // Adicionar appends to an in-memory list, and Listar filters that list by shop.
            repo.Setup(r => r.Adicionar(It.IsAny<LinguasPostgreSql>())).Callback<LinguasPostgreSql>(palavras.Add);
            repo.Setup(r => r.Listar(It.IsAny<LinguasPostgreSql>())).Returns((LinguasPostgreSql q) => palavras.Where(p => p.MembroPaiId == q.MembroPaiId).ToList());
            var service = new LinguasService(repo.Object);

            service.Adicionar(new LinguasViewModel { StoreId = _loja, Portugues = "Pontos", Ingles = "Points", AccountManager = "painel" });
            service.Adicionar(new LinguasViewModel { StoreId = _loja, Portugues = "Prêmios", Ingles = "Rewards", AccountManager = "painel" });

            // Words come back in insertion order, under the shop they were saved with.
            Assert.Equal(new[] { "Points", "Rewards" }, service.Listar(new LinguasViewModel { StoreId = _loja }).Select(x => x.Ingles));
        }

        [Fact]
        public void The_shop_s_communications_need_the_shop_and_who_set_them()
        {
            var repo = new Mock<PostgreSql.IComunicacaoRepository>();
            var service = new ComunicacaoService(repo.Object);

            service.Adicionar(new ComunicacaoViewModel { StoreId = _loja, Welcome = true, HappyBirthday = true, BlackFriday = false, AccountManager = "painel" });

            // English view model flags map onto the Portuguese entity fields, and AccountManager
            // becomes ResponsavelAlteracao.
            repo.Verify(r => r.Adicionar(It.Is<ComunicacaoPostgreSql>(c => c.MembroPaiId == _loja && c.BemVindo && c.FelizAniversario && !c.BlackFriday && c.ResponsavelAlteracao == "painel")));
            // An empty model lists both missing fields in one message.
            Assert.Equal("Campo obrigatório não informado: Loja Id, Responsável cadastro.", Assert.Throws<Exception>(() => service.Adicionar(new ComunicacaoViewModel())).Message);
        }

        [Fact]
        public void Files_sent_to_the_cdn_are_kept_in_the_shop_s_folder_and_found_again()
        {
            var service = new CdnService();

            // With no Patch set, the file goes under the shop's image folder. The text file is
            // saved with Patch "docs", and its content is plain text, not base64.
            var imagem = service.Adicionar(new Cdns { StoreId = _loja, Extension = "png", Content = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
            var texto = service.Adicionar(new Cdns { StoreId = _loja, Patch = "docs", Extension = "txt", Content = "regulamento" });

            var url = Environment.GetEnvironmentVariable("url_cdn");
            // The key is the URL with the url_cdn prefix removed, e.g.
            // "files/production/{shop}/image/…".
            var chave = imagem.Https.Substring(url.Length);
            Assert.StartsWith($"files/production/{_loja}/image/", chave);
            Assert.Equal(imagem.Https, service.Obter(chave).Https);
            // Listar takes a folder and an extension, and finds the text file saved under "docs".
            Assert.Equal(new[] { texto.Https }, service.Listar($"files/production/{_loja}/docs", "txt").Select(x => x.Https));
            Assert.Equal("regulamento", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("cdn_local"), texto.Https.Substring(url.Length))));
        }

        [Fact]
        public void A_duplicate_partner_detail_is_reported_as_already_registered()
        {
            var repo = new Mock<PostgreSql.ILojaDetalheParceiroRepository>();
            // SQLSTATE 23505 is the PostgreSQL unique-violation code.
            repo.Setup(r => r.AdicionarOuAtualizar(It.IsAny<LojaDetalheParceiroPostgreSql>())).Throws(new PostgresException("duplicate key", "ERROR", "ERROR", "23505"));

            var erro = Assert.Throws<Exception>(() => new LojaDetalheParceiroService(repo.Object).AdicionarOuAtualizar(new LojaDetalheParceiroPostgreSql { MembroPaiId = _loja }));

            // The database error is turned into the Portuguese localized "jacadastrado" text, not
            // passed through.
            Assert.Equal(RManagerLang.Localizers("pt-br")["jacadastrado"], erro.Message);
        }
    }
}
