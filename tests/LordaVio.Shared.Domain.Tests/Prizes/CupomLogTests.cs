/*
 * Checks the prize-coupon services. Delivery logs are normalised and then marked used, legacy
 * coupons are hidden for members flagged as removed, and used-coupon listing falls back to the
 * first page. Each test wires Moq repositories to in-memory lists, so assertions read exactly what
 * a service handed to its repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Mongo;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Services;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;
using Xunit;
using IPremioCupomRepository = LordaVio.Shared.Domain.Interfaces.Repositories.Sql.IPremioCupomRepository;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class CupomLogTests
    {
        private readonly Guid _loja = Guid.NewGuid();
        private readonly List<PremioCupomLogPostgreSql> _logs = new List<PremioCupomLogPostgreSql>();
        /// <summary>
        /// Shared by the log tests: Servico makes Adicionar append to _logs, and
        /// MarcarCupomComoUtilizado is checked with Verify.
        /// </summary>
        private readonly Mock<IPremioCupomLogRepository> _repositorio = new Mock<IPremioCupomLogRepository>();

        private PremioCupomLogService Servico()
        {
            _repositorio.Setup(x => x.Adicionar(It.IsAny<PremioCupomLogPostgreSql>())).Callback<PremioCupomLogPostgreSql>(_logs.Add);
            return new PremioCupomLogService(_repositorio.Object);
        }

        /// <summary>
        /// Builds a delivery log by letting PreencherCampos copy store, document and coupon code
        /// from a points entry and name, category and value from a prize.
        /// </summary>
        private PremioCupomLogViewModel Entrega(string documento, string codigo, Guid categoria, decimal valor)
        {
            var log = new PremioCupomLogViewModel();
            log.PreencherCampos(new MotorDePontoPostgreSql { MembroPaiId = _loja, Documento = documento, CodigoCupom = codigo, ResponsavelCadastro = documento },
                new PremioPostgreSql { Id = Guid.NewGuid(), Nome = "Cupom de " + valor, PremioCategoriaId = categoria, ValorCupom = valor });
            return log;
        }

        [Fact]
        public void CouponsDeliveredToMembersAreLoggedThenMarkedUsed()
        {
            var servico = Servico();

            servico.Adicionar(Entrega("123.456.789-09", "FIX25", Settings.PremioCategoriaIdFixo, 25));
            servico.Adicionar(Entrega("987.654.321-00", "PCT10", Settings.PremioCategoriaIdPorcentagem, 10));
            servico.MarcarCupomComoUtilizado(new PremioCupomLogViewModel { StoreId = _loja, Document = "987.654.321-00", Code = "PCT10", AccountManager = "pedido-1001" });

            // Documents reach the repository as bare digits, with the punctuation removed.
            Assert.Equal(new[] { "12345678909", "98765432100" }, _logs.Select(x => x.Documento));
            // The prize category sets the type code and its label: the fixed-value category gives
            // 2 and "Valor (R$)", the percentage category gives 1 and "Desconto (%)".
            Assert.Equal(new[] { (2, "Valor (R$)", 25m), (1, "Desconto (%)", 10m) }, _logs.Select(x => (x.Tipo, x.TipoDescricao, x.ValorCupom)));
            // New logs start unused, with no e-mail sent, and carry the prize id.
            Assert.All(_logs, x => Assert.True(x.MembroPaiId == _loja && !x.Usado && !x.EmailEnviado && x.PremioId.HasValue));
            Assert.Equal("Voucher de desconto LordaVio. Prêmio: Cupom de 25", _logs[0].Nome);
            // Marking a coupon used builds an entity from the store, the digits-only document and
            // the code, and records the caller's AccountManager as the one who changed it.
            _repositorio.Verify(x => x.MarcarCupomComoUtilizado(It.Is<PremioCupomLogPostgreSql>(l =>
                l.MembroPaiId == _loja && l.Documento == "98765432100" && l.Codigo == "PCT10" && l.Usado && l.ResponsavelAlteracao == "pedido-1001")));
        }

        [Fact]
        public void ALogNeedsTheMemberDocument()
        {
            var servico = Servico();

            // A log without a document is refused before anything reaches the repository, as the
            // empty _logs check below confirms.
            var erro = Assert.Throws<Exception>(() => servico.Adicionar(Entrega(null, "FIX25", Settings.PremioCategoriaIdFixo, 25)));

            Assert.Contains("CPF/CNPJ", erro.Message);
            Assert.Empty(_logs);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LegacyCouponsOfARemovedMemberAreNotListed(bool removido)
        {
            var removidos = new Mock<IMembroClienteRemovidoRepository>();
            // The removed-member lookup is keyed by the store id as text plus the bare document
            // digits.
            removidos.Setup(x => x.Obter(It.Is<MembroClienteRemovido>(m => m.StoreId == _loja.ToString() && m.Document == "12345678909")))
                .Returns(removido ? new MembroClienteRemovido() : null);
            var cupons = new Mock<IPremioCupomRepository>();
            cupons.Setup(x => x.Listar(_loja, "12345678909")).Returns(new[] { new PremioCupom { Codigo = "A1" }, new PremioCupom { Codigo = "B2" } });
            var servico = new PremioCupomService(cupons.Object, new MembroClienteRemovidoService(removidos.Object));

            // A removed member gets the same "not found" message as an unknown document instead of
            // their coupons.
            if (removido)
                Assert.Equal("Desculpe, CPF/CNPJ não encontrado, digite novamente.", Assert.Throws<Exception>(() => servico.Listar(_loja, "123.456.789-09")).Message);
            else
                Assert.Equal(new[] { "A1", "B2" }, servico.Listar(_loja, "123.456.789-09").Select(x => x.Codigo));
        }

        [Fact]
        public void UsedCouponsAreKeptByDocumentDigitsAndSearchedFromTheFirstPageWhenAPageIsEmpty()
        {
            var guardados = new List<CupomUtilizado>();
            var repositorio = new Mock<ICupomUtilizadoRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<CupomUtilizado>())).Callback<CupomUtilizado>(guardados.Add);
            // The mock filters by the parameter keys the service sends and then applies offset and
            // limit, as a paged query would.
            repositorio.Setup(x => x.Listar(It.IsAny<IDictionary<string, object>>())).Returns((IDictionary<string, object> p) =>
                guardados.Where(x => x.MembroPaiId == (Guid)p["membropaiid"] && x.Documento == (string)p["documento"])
                    .Skip((int)p["offset"]).Take((int)p["limit"]).ToList());
            var servico = new CupomUtilizadoService(repositorio.Object);

            servico.Adicionar(new CupomUtilizado { MembroPaiId = _loja, Documento = "123.456.789-09", Codigo = "A1" });
            servico.Adicionar(new CupomUtilizado { MembroPaiId = _loja, Documento = "123.456.789-09", Codigo = "B2" });

            // Offset 20 finds nothing for two coupons, so the service is expected to repeat the
            // query from the start and return both.
            Assert.Equal(new[] { "A1", "B2" }, servico.Listar(_loja, "123.456.789-09", null, 20, 10).Select(x => x.Codigo));
            // Offset 1 finds a non-empty page, so it is used as is.
            Assert.Equal(new[] { "B2" }, servico.Listar(_loja, "123.456.789-09", null, 1, 10).Select(x => x.Codigo));
        }
    }
}
