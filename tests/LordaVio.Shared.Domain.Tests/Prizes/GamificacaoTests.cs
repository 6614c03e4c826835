/*
 * Checks the gamification service. A member's photo, testimony or coupon submission is scored by
 * the store's rules, saved through the repository, and then approved or scored by id. The
 * repository mock keeps saved records in _guardadas and finds them by id or by store, document and
 * coupon. The rules reach the service through the Wiring helper, and expected error texts are
 * looked up by language through the resource extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.ResourceManager;
using Moq;
using Xunit;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class GamificacaoTests
    {
        /// <summary>
        /// Language code passed on every request and used to fetch the expected localized messages.
        /// </summary>
        private const string Pt = "pt-br";
        private readonly Guid _loja = Guid.NewGuid();
        private readonly List<GamificacaoPostgreSql> _guardadas = new List<GamificacaoPostgreSql>();
        private readonly Mock<IGamificacaoRepository> _repositorio = new Mock<IGamificacaoRepository>();

        /// <summary>
        /// Photo scores 50 and coupon 20 with its own code; the testimony rule scores 30 and can be
        /// switched off to test a type with no active rule.
        /// </summary>
        private static RegrasFidelidadePostgreSql RegrasDaLoja(bool depoimentoAtivo = true) => new RegrasFidelidadePostgreSql
        {
            Gamificacao = new List<RegrasGamificacaoFidelidadePostgreSql>
            {
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = TipoPontucacao.Foto, Ativo = true, Pontos = 50 },
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = TipoPontucacao.Depoimento, Ativo = depoimentoAtivo, Pontos = 30 },
                new RegrasGamificacaoFidelidadePostgreSql { Tipo = TipoPontucacao.Cupom, Ativo = true, Pontos = 20, Cupom = "BlackFriday" }
            }
        };

        private GamificacaoService Servico(RegrasFidelidadePostgreSql regras)
        {
            _repositorio.Setup(x => x.Adicionar(It.IsAny<GamificacaoPostgreSql>())).Callback<GamificacaoPostgreSql>(_guardadas.Add);
            _repositorio.Setup(x => x.ObterPorId(It.IsAny<GamificacaoPostgreSql>()))
                .Returns((GamificacaoPostgreSql f) => _guardadas.FirstOrDefault(x => x.Id == f.Id));
            // ObterPor finds an earlier entry by store, document and coupon, which is how a
            // repeated coupon is detected.
            _repositorio.Setup(x => x.ObterPor(It.IsAny<GamificacaoPostgreSql>()))
                .Returns((GamificacaoPostgreSql f) => _guardadas.FirstOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Documento == f.Documento && x.Cupom == f.Cupom));
            // A null rules object stands for a store with no rules configured.
            return new GamificacaoService(_repositorio.Object, Wiring.Regras(regras));
        }

        private GamificacaoViewModel Envio(TipoGamificacao tipo, string documento) => new GamificacaoViewModel
        {
            StoreId = _loja,
            PartnerGroupId = Guid.NewGuid(),
            Document = documento,
            Type = tipo,
            AccountManager = documento,
            Language = Pt
        };

        [Fact]
        public void SubmissionsAreScoredByTheShopRulesThenApprovedAndMarkedScored()
        {
            var servico = Servico(RegrasDaLoja());
            // Arbitrary bytes used only to prove the upload round-trips unchanged.
            var imagem = new byte[] { 137, 80, 78, 71, 1, 2, 3 };
            var foto = Envio(TipoGamificacao.Photo, "123.456.789-09");
            foto.Image = Convert.ToBase64String(imagem);
            foto.Extension = "png";
            var depoimento = Envio(TipoGamificacao.Testimony, "987.654.321-00");
            depoimento.Testimonial = "Entrega rápida e produto ótimo!";

            servico.Adicionar(foto);
            servico.Adicionar(depoimento);

            // A photo submission is stored under the FotoPerfil type and, unlike the testimony, is
            // approved as soon as it is saved.
            var fotoGuardada = _guardadas.Single(x => x.Tipo == TipoGamificacao.FotoPerfil);
            Assert.Equal("12345678909", fotoGuardada.Documento);
            Assert.Equal(50, fotoGuardada.Pontos);
            Assert.True(fotoGuardada.Aprovado);
            // The image goes to the CDN under the store's gamification image folder and keeps the
            // submitted extension.
            Assert.StartsWith($"{Wiring.Cdn}files/production/{_loja}/gamification/image/", fotoGuardada.Imagem);
            Assert.EndsWith(".png", fotoGuardada.Imagem);
            Assert.Equal(imagem, Wiring.ArquivoNoCdn(fotoGuardada.Imagem));

            var depoimentoGuardado = _guardadas.Single(x => x.Tipo == TipoGamificacao.Depoimento);
            Assert.Equal(30, depoimentoGuardado.Pontos);
            Assert.False(depoimentoGuardado.Aprovado);
            Assert.Equal("98765432100", depoimentoGuardado.Documento);
            Assert.NotEqual(fotoGuardada.Chave, depoimentoGuardado.Chave);

            // Approval may override the rule's points: 45 replaces the 30 the testimony got when
            // saved.
            servico.Aprovar(new GamificacaoViewModel { Id = depoimentoGuardado.Id, Points = 45, Approved = true, AccountManager = "gerente@loja.test", Language = Pt });
            servico.Pontuar(new GamificacaoViewModel { Id = fotoGuardada.Id, Punctuated = true, AccountManager = "motor", Language = Pt });

            _repositorio.Verify(x => x.Aprovar(It.Is<GamificacaoPostgreSql>(g =>
                g.Id == depoimentoGuardado.Id && g.Pontos == 45 && g.Aprovado && g.ResponsavelAlteracao == "gerente@loja.test")));
            _repositorio.Verify(x => x.Pontuar(It.Is<GamificacaoPostgreSql>(g =>
                g.Id == fotoGuardada.Id && g.Pontuado == true && g.ResponsavelAlteracao == "motor")));
        }

        [Fact]
        public void TheShopCouponIsAcceptedOnceAndApprovedAWrongCodeIsRefused()
        {
            var servico = Servico(RegrasDaLoja());
            var certo = Envio(TipoGamificacao.Coupon, "111.222.333-44");
            // The rule's code is written in mixed case, so matching the submitted code must ignore
            // case.
            certo.Coupon = "BLACKFRIDAY";
            var errado = Envio(TipoGamificacao.Coupon, "555.666.777-88");
            errado.Coupon = "natal";

            servico.Adicionar(certo);
            // The same member sending the same code again is refused, so a coupon scores once per
            // member.
            var repetido = Assert.Throws<Exception>(() => servico.Adicionar(certo));
            var recusado = Assert.Throws<Exception>(() => servico.Adicionar(errado));

            var guardado = Assert.Single(_guardadas);
            // Only the first submission is saved, lowered, scored 20 and approved without review.
            Assert.Equal("blackfriday", guardado.Cupom);
            Assert.Equal(20, guardado.Pontos);
            Assert.True(guardado.Aprovado);
            Assert.Equal(Pt.CupomEnviado(), repetido.Message);
            Assert.Equal(Pt.NenhumCupom(), recusado.Message);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ASubmissionWithoutAnActiveRuleForItsTypeIsRefused(bool lojaTemRegras)
        {
            // A store without rules and a store whose testimony rule is inactive give the same
            // refusal.
            var servico = Servico(lojaTemRegras ? RegrasDaLoja(depoimentoAtivo: false) : null);
            var depoimento = Envio(TipoGamificacao.Testimony, "987.654.321-00");
            depoimento.Testimonial = "Muito bom";

            var erro = Assert.Throws<Exception>(() => servico.Adicionar(depoimento));

            Assert.Equal(Pt.RegraGameNaoConfig(), erro.Message);
            Assert.Empty(_guardadas);
        }

        [Theory]
        [InlineData(TipoGamificacao.Photo, "Nenhuma foto informada")]
        [InlineData(TipoGamificacao.Testimony, "Nenhum depoimento informada")]
        public void ASubmissionWithoutItsContentIsRefused(TipoGamificacao tipo, string campo)
        {
            var servico = Servico(RegrasDaLoja());

            // Neither an image nor a testimony text is set, so validation fails before anything is
            // saved; the expected text matches the service's own wording.
            var erro = Assert.Throws<Exception>(() => servico.Adicionar(Envio(tipo, "123.456.789-09")));

            Assert.Contains(campo, erro.Message);
            Assert.Empty(_guardadas);
        }

        [Fact]
        public void ApprovingOrScoringAnUnknownSubmissionIsRefused()
        {
            var servico = Servico(RegrasDaLoja());
            var desconhecida = new GamificacaoViewModel { Id = Guid.NewGuid(), Approved = true, Punctuated = true, Language = Pt };

            // An id with no saved entry is refused before the repository's approve or score call,
            // which the Verify checks below confirm never run.
            Assert.Equal(Pt.NenhumJogo(), Assert.Throws<Exception>(() => servico.Aprovar(desconhecida)).Message);
            Assert.Equal(Pt.NenhumJogo(), Assert.Throws<Exception>(() => servico.Pontuar(desconhecida)).Message);
            _repositorio.Verify(x => x.Aprovar(It.IsAny<GamificacaoPostgreSql>()), Times.Never);
            _repositorio.Verify(x => x.Pontuar(It.IsAny<GamificacaoPostgreSql>()), Times.Never);
        }
    }
}
