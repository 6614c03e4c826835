/*
 * Tests the services for a shop's partner-group link, member-shop link, segment link and member
 * detail, each built directly over its own Moq repository. The update case checks that the service
 * loads the stored record and writes that same instance back with the new values. The add cases
 * check the required-field messages and the values filled in or normalised before the repository
 * call.
 */
using System;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Services;
using Moq;
using Newtonsoft.Json;
using Xunit;
using PostgreSql = LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using Sql = LordaVio.Shared.Domain.Interfaces.Repositories.Sql;

namespace LordaVio.Shared.Domain.Tests.Members
{
    /// <summary>Member detail, partner group, shop link and segment.</summary>
    public class MembroGrupoTests
    {
        private readonly Guid _loja = Guid.NewGuid();
        private readonly Guid _grupo = Guid.NewGuid();

        [Fact]
        public void Updating_a_shop_s_partner_group_copies_the_settings_onto_the_stored_link()
        {
            var repo = new Mock<Sql.IMembroGrupoRepository>();
            // The stored link whose audit fields must survive the update: ResponsavelCadastro
            // stays "origem".
            var salvo = new MembroGrupo { Id = Guid.NewGuid(), MembroId = _loja, GrupoParceiroId = _grupo, ApiKeyParceiro = "antiga", ResponsavelCadastro = "origem" };
            repo.Setup(r => r.ListarMembroPaiId(_loja, _grupo)).Returns(salvo);
            var service = new MembroGrupoService(repo.Object);

            // The request's ResponsavelCadastro becomes the stored ResponsavelAlteracao.
            service.Atualizar(new MembroGrupo
            {
                MembroId = _loja, GrupoParceiroId = _grupo, ResponsavelCadastro = "suporte", ApiKeyParceiro = "nova", Ativo = true,
                Dominio = "loja.test", StatusGerarPontos = "pago,entregue", Percentual = 5, TotalCliente = 1200, TicketMedio = 99.9M, XmlProduto = "feed.xml"
            });

            // g == salvo requires the stored instance itself to be written back, with
            // DataAlteracao set.
            repo.Verify(r => r.Atualizar(It.Is<MembroGrupo>(g => g == salvo && g.ApiKeyParceiro == "nova" && g.Dominio == "loja.test"
                && g.StatusGerarPontos == "pago,entregue" && g.Percentual == 5 && g.TotalCliente == 1200 && g.TicketMedio == 99.9M
                && g.XmlProduto == "feed.xml" && g.ResponsavelAlteracao == "suporte" && g.ResponsavelCadastro == "origem" && g.DataAlteracao != null)));
            // An unknown shop has no setup, so the loose mock returns null and the update throws.
            Assert.Equal("Desculpe nenhuma loja encontrada, contate o suporte.", Assert.Throws<Exception>(() =>
                service.Atualizar(new MembroGrupo { MembroId = Guid.NewGuid(), GrupoParceiroId = _grupo, ResponsavelCadastro = "suporte" })).Message);
        }

        [Theory]
        [InlineData("grupo", "Membro Pai Id, Grupo Parceiro Id e Responsável cadastro")]
        [InlineData("loja", "Membro Id, Membro Pai Id e Responsável cadastro")]
        [InlineData("segmento", "Membro Id, Segmento Id e Responsável cadastro")]
        public void A_link_needs_its_ids_and_who_registered_it(string vinculo, string campos)
        {
            var grupos = new Mock<Sql.IMembroGrupoRepository>();
            var lojas = new Mock<Sql.IMembroLojaRepository>();
            var segmentos = new Mock<Sql.IMembroSegmentoRepository>();
            // Each case leaves ResponsavelCadastro unset and fills only some of the ids.
            Action adicionar = vinculo switch
            {
                "grupo" => () => new MembroGrupoService(grupos.Object).Adicionar(new MembroGrupo { MembroId = _loja, GrupoParceiroId = _grupo }),
                "loja" => () => new MembroLojaService(lojas.Object).Adicionar(new MembroLoja { MembroId = Guid.NewGuid(), MembroPaiId = _loja }),
                _ => () => new MembroSegmentoService(segmentos.Object).Adicionar(new MembroSegmento { MembroId = _loja, SegmentoId = Guid.NewGuid() })
            };

            // The whole message text is compared, so its wording and field order are part of the
            // expected behaviour.
            Assert.Equal($"Campo obrigatório não informado: {campos}.", Assert.Throws<Exception>(adicionar).Message);
            // None of the three repositories may be called when validation fails.
            Assert.Empty(grupos.Invocations.Concat(lojas.Invocations).Concat(segmentos.Invocations));
        }

        [Fact]
        public void A_shop_without_a_segment_gets_the_default_one()
        {
            var segmentos = new Mock<Sql.IMembroSegmentoRepository>();
            var escolhido = Guid.NewGuid();
            var service = new MembroSegmentoService(segmentos.Object);

            // The first request has no SegmentoId and the second has one; the recorded invocations
            // must show the fixed default id, then the given id, in call order.
            service.Adicionar(new MembroSegmento { MembroId = _loja, ResponsavelCadastro = "cadastro" });
            service.Adicionar(new MembroSegmento { MembroId = _loja, SegmentoId = escolhido, ResponsavelCadastro = "cadastro" });

            Assert.Equal(new[] { Guid.Parse("cefe5347-4ee7-4878-8530-c18d708e726f"), escolhido },
                segmentos.Invocations.Select(i => ((MembroSegmento)i.Arguments[0]).SegmentoId));
        }

        [Fact]
        public void Partners_of_a_shop_are_looked_up_by_its_cnpj_digits()
        {
            var grupos = new Mock<Sql.IMembroGrupoRepository>();
            // The mock answers only for the digits-only CNPJ, so the service has to strip the
            // punctuation first.
            grupos.Setup(r => r.ParceirosPorLoja("12345678000190")).Returns(new[] { "Tray", "Bling" });

            Assert.Equal(new[] { "Tray", "Bling" }, new MembroGrupoService(grupos.Object).ParceirosPorLoja("12.345.678/0001-90"));
        }

        [Fact]
        public void A_member_detail_is_stored_as_the_json_of_its_figures()
        {
            var repo = new Mock<PostgreSql.IMembroDetalheRepository>();
            var service = new MembroDetalheService(repo.Object);
            var figuras = new DataMembroDetalhePostgreSql { Pontos = 150.5M, Resgates = 2, Compras = 7, TotalCompras = 899.9M, Nps = 9 };

            // The figures in Resultado are serialised with Json.NET into Detalhe; the expected
            // string uses the same serializer with default settings.
            service.Adicionar(new MembroDetalhePostgreSql { MembroPaiId = _loja, Documento = "12345678901", Resultado = figuras });

            repo.Verify(r => r.Adicionar(It.Is<MembroDetalhePostgreSql>(d => d.Detalhe == JsonConvert.SerializeObject(figuras))));
            // Without Resultado the add fails with the rules-missing message.
            Assert.Equal("Informe as regras que deseja cadastrar.", Assert.Throws<Exception>(() =>
                service.Adicionar(new MembroDetalhePostgreSql { MembroPaiId = _loja })).Message);
        }
    }
}
