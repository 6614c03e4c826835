/*
 * Tests shop levels and member levels. LojaNivelService stores the levels a shop defines.
 * NivelMembroService stores a member's level and, when reading, uses the shop services it was
 * given. The mocked repositories keep entities in two lists: shop levels are keyed by shop and
 * level number, member levels by shop and document. The tests show that a member with no stored
 * level reads as the shop's active level 1, and as null when level 1 is inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using Moq;
using Newtonsoft.Json;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class NivelTests
    {
        private readonly Guid _loja = Guid.NewGuid();
        private readonly List<LojaNivelPostgreSql> _niveisDaLoja = new List<LojaNivelPostgreSql>();
        private readonly List<NivelMembroPostgreSql> _niveisDosMembros = new List<NivelMembroPostgreSql>();

        private (LojaNivelService Loja, NivelMembroService Membros) Servicos()
        {
            var lojaRepositorio = new Mock<ILojaNivelRepository>();
            lojaRepositorio.Setup(x => x.Adicionar(It.IsAny<LojaNivelPostgreSql>())).Callback<LojaNivelPostgreSql>(_niveisDaLoja.Add);
            // Matches on both shop and level number, so each level is looked up on its own;
            // LastOrDefault returns the latest entry for that pair.
            lojaRepositorio.Setup(x => x.Obter(It.IsAny<LojaNivelPostgreSql>()))
                .Returns((LojaNivelPostgreSql f) => _niveisDaLoja.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Nivel == f.Nivel));
            // Returns levels in insertion order, which is why the expected list Bronze, Prata
            // follows the order of the Adicionar calls.
            lojaRepositorio.Setup(x => x.Listar(It.IsAny<LojaNivelPostgreSql>()))
                .Returns((LojaNivelPostgreSql f) => _niveisDaLoja.Where(x => x.MembroPaiId == f.MembroPaiId).ToList());
            var membroRepositorio = new Mock<INivelMembroRepository>();
            membroRepositorio.Setup(x => x.Adicionar(It.IsAny<NivelMembroPostgreSql>())).Callback<NivelMembroPostgreSql>(_niveisDosMembros.Add);
            membroRepositorio.Setup(x => x.Obter(It.IsAny<NivelMembroPostgreSql>()))
                .Returns((NivelMembroPostgreSql f) => _niveisDosMembros.LastOrDefault(x => x.MembroPaiId == f.MembroPaiId && x.Documento == f.Documento));

            var loja = new LojaNivelService(lojaRepositorio.Object);
            // The member service shares the shop service, so shop levels added through Loja are
            // what Obter falls back to.
            return (loja, new NivelMembroService(membroRepositorio.Object, loja));
        }

        /// <summary>
        /// ShortMessage is "Você é " plus the name. A member without a stored level gets this text
        /// as Mensagem, for example "Você é Bronze".
        /// </summary>
        private LojaNivelViewModel NivelDaLoja(int nivel, string nome, decimal pontos, bool ativo = true) => new LojaNivelViewModel
        {
            StoreId = _loja, Level = nivel, Name = nome, Points = pontos, Active = ativo,
            ShortMessage = "Você é " + nome, AccountManager = "dono@loja.test"
        };

        [Fact]
        public void MembersStartAtTheShopFirstLevelAndArePromotedToTheNext()
        {
            var (loja, membros) = Servicos();
            loja.Adicionar(NivelDaLoja(1, "Bronze", 0));
            loja.Adicionar(NivelDaLoja(2, "Prata", 500));

            // The level is passed as a nested view model. The assertion below shows it is stored
            // as JSON in Nivel, with Ordem 2.
            membros.Adicionar(new NivelMembroViewModel
            {
                StoreId = _loja, Document = "123.456.789-09", Active = true, Message = "Parabéns, Prata!", AccountManager = "motor",
                Level = new ConfiguracaoNivelMembroViewModel { Order = 2, Description = "Prata", Points = 500 }
            });
            var promovido = membros.Obter(new NivelMembroViewModel { StoreId = _loja, Document = "123.456.789-09" });
            // This document has no stored record, so the result comes from the shop's first level,
            // with the document reduced to digits.
            var iniciante = membros.Obter(new NivelMembroViewModel { StoreId = _loja, Document = "987.654.321-00" });

            Assert.Equal(new[] { "Bronze", "Prata" }, loja.Listar(new LojaNivelViewModel { StoreId = _loja }).Select(x => x.Nome));
            var guardado = Assert.Single(_niveisDosMembros);
            Assert.Equal("12345678909", guardado.Documento);
            Assert.Equal(2, JsonConvert.DeserializeObject<ConfiguracaoNivelClientePostgreSql>(guardado.Nivel).Ordem);
            Assert.Equal(("Prata", 2, 500m, "Parabéns, Prata!"),
                (promovido.ConfiguracaoNivel.Descricao, promovido.ConfiguracaoNivel.Ordem, promovido.ConfiguracaoNivel.Pontos, promovido.Mensagem));
            Assert.Equal(("Bronze", 1, 0m, "Você é Bronze", "98765432100"),
                (iniciante.ConfiguracaoNivel.Descricao, iniciante.ConfiguracaoNivel.Ordem, iniciante.ConfiguracaoNivel.Pontos, iniciante.Mensagem, iniciante.Documento));
        }

        [Fact]
        public void AMemberHasNoLevelWhileTheShopFirstLevelIsInactive()
        {
            var (loja, membros) = Servicos();
            // Level 1 exists but is inactive, so a member without a record reads as null rather
            // than Bronze.
            loja.Adicionar(NivelDaLoja(1, "Bronze", 0, ativo: false));

            Assert.Null(membros.Obter(new NivelMembroViewModel { StoreId = _loja, Document = "123.456.789-09" }));
        }

        [Theory]
        [InlineData(0, "Nível")]
        [InlineData(6, "Informe um nível de 1 a 5")]
        public void OnlyLevelsOneToFiveCanBeRead(int nivel, string campo)
        {
            var (loja, _) = Servicos();

            var erro = Assert.Throws<Exception>(() => loja.Obter(new LojaNivelViewModel { StoreId = _loja, Level = nivel }));

            Assert.Contains(campo, erro.Message);
        }

        [Theory]
        [InlineData(1, "", "Nome do nível")]
        [InlineData(0, "Ouro", "Nível")]
        public void AShopLevelNeedsANameAndALevel(int nivel, string nome, string campo)
        {
            var (loja, _) = Servicos();

            var erro = Assert.Throws<Exception>(() => loja.Adicionar(NivelDaLoja(nivel, nome, 100)));

            Assert.Contains(campo, erro.Message);
            Assert.Empty(_niveisDaLoja);
        }
    }
}
