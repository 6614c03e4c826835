/*
 * Checks the coupon services that deal in codes. Internal coupons are stored in lower case,
 * updated in place when a code is re-added, and valid only while active and unexpired. External
 * coupons are normalised and handed out one at a time for a prize's type, and partner coupon uses
 * are keyed so each order is stored once. Repository mocks keep records in lists and query them
 * with the same objects the services mutate, so changes made through a returned record show up in
 * later lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using Moq;
using Newtonsoft.Json;
using Xunit;

namespace LordaVio.Shared.Domain.Tests.Prizes
{
    public class CupomTests
    {
        private readonly Guid _loja = Guid.NewGuid();

        /// <summary>
        /// Builds a recurring percentage coupon that expires the given number of days from the
        /// current Brasília time, so a negative count gives an already expired coupon.
        /// </summary>
        private static CupomInternoViewModel Interno(string codigo, int diasDeValidade, decimal valor = 10) => new CupomInternoViewModel
        {
            Code = codigo, Name = "Cupom " + codigo, Description = "Desconto na assinatura", Percentage = true, Value = valor,
            ExpirationDate = Util.DataHoraBrasilia.AddDays(diasDeValidade), Recurrence = true, TotalRecurrence = 3, AccountManager = "financeiro@lordavio.test"
        };

        private static (CupomInternoService Servico, List<CupomInternoPostgreSql> Guardados) Internos()
        {
            var guardados = new List<CupomInternoPostgreSql>();
            var repositorio = new Mock<ICupomInternoRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<CupomInternoPostgreSql>())).Callback<CupomInternoPostgreSql>(guardados.Add);
            // Obter returns the latest stored record with the filter's code, so it only finds a
            // code once the service has lowered it the same way it stores it.
            repositorio.Setup(x => x.Obter(It.IsAny<CupomInternoPostgreSql>())).Returns((CupomInternoPostgreSql f) => guardados.LastOrDefault(x => x.Codigo == f.Codigo));
            return (new CupomInternoService(repositorio.Object), guardados);
        }

        [Fact]
        public void InternalCouponsAreKeptByLowercaseCodeAndValidWhileActiveAndUnexpired()
        {
            var (servico, guardados) = Internos();

            servico.Adicionar(Interno("BEMVINDO", 30));
            servico.Adicionar(Interno("NATAL", -1));
            // The same code in different case finds the record stored first.
            servico.Adicionar(Interno("BemVindo", 60, valor: 15));

            Assert.Equal(new[] { "bemvindo", "natal", "bemvindo" }, guardados.Select(x => x.Codigo));
            // The service updates the found record in place and passes that same instance to
            // Adicionar again, so entries 0 and 2 are one object holding the new value 15.
            Assert.Same(guardados[0], guardados[2]);
            Assert.Equal((15m, 3, "financeiro@lordavio.test"), (guardados[0].Valor, guardados[0].TotalRecorrencia, guardados[0].ResponsavelAlteracao));
            // Validity checks ignore the code's case; the expired coupon and an unknown code both
            // come back invalid.
            Assert.True(servico.CupomValido(new CupomInternoViewModel { Code = "BEMVINDO" }));
            Assert.False(servico.CupomValido(new CupomInternoViewModel { Code = "natal" }));
            Assert.False(servico.CupomValido(new CupomInternoViewModel { Code = "inexistente" }));
        }

        [Fact]
        public void AnInactiveInternalCouponIsNotValid()
        {
            var (servico, _) = Internos();
            var cupom = Interno("PAUSADO", 30);
            cupom.Active = false;

            servico.Adicionar(cupom);

            Assert.False(servico.CupomValido(new CupomInternoViewModel { Code = "pausado" }));
        }

        [Theory]
        [InlineData("", "Desconto", "Nome do cupom")]
        [InlineData("Cupom", " ", "Descrição do cupom")]
        public void AnInternalCouponNeedsANameAndADescription(string nome, string descricao, string campo)
        {
            var (servico, guardados) = Internos();
            var cupom = Interno("X1", 10);
            cupom.Name = nome;
            cupom.Description = descricao;

            // The refusal message names the missing field, and an empty name or a blank
            // description counts as missing.
            Assert.Contains(campo, Assert.Throws<Exception>(() => servico.Adicionar(cupom)).Message);
            Assert.Empty(guardados);
        }

        [Fact]
        public void ExternalCouponsAreRegisteredNormalisedAndHandedOutOneByOneForAPrizeOfTheirType()
        {
            var guardados = new List<CupomExternoPostgreSql>();
            var repositorio = new Mock<ICupomExternoRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<CupomExternoPostgreSql>())).Callback<CupomExternoPostgreSql>(guardados.Add);
            // Obter matches on store, type, value, redeemed flag and active flag, so the service's
            // filter must ask for unredeemed, active coupons of the prize's value and type.
            repositorio.Setup(x => x.Obter(It.IsAny<CupomExternoPostgreSql>())).Returns((CupomExternoPostgreSql f) => guardados.FirstOrDefault(x =>
                x.MembroPaiId == f.MembroPaiId && x.Tipo == f.Tipo && x.Valor == f.Valor && x.Resgatado == f.Resgatado && x.Ativo == f.Ativo));
            var servico = new CupomExternoService(repositorio.Object);
            foreach (var codigo in new[] { " PROMO-A ", "Promo-B" })
                servico.Adicionar(new CupomExternoViewModel { StoreId = _loja, Code = codigo, Type = " Fixo", Value = 20, AccountManager = "dono@loja.test" });
            var premio = new PremioPostgreSql { PremioCategoriaId = Settings.PremioCategoriaIdFixo, ValorCupom = 20 };

            var entregues = new List<string>();
            // The loop runs three times against two stock coupons. Each handed-out coupon is
            // marked redeemed on the stored instance, so the third lookup finds none and the loop
            // stops.
            for (var i = 0; i < 3; i++)
            {
                var cupom = servico.Obter(new CupomExternoViewModel { StoreId = _loja, Value = premio.ValorCupom, Type = servico.Tipo(premio.PremioCategoriaId) });
                if (cupom == null) break;
                entregues.Add(cupom.Codigo);
                cupom.Resgatado = true;
                cupom.Documento = "12345678909";
                servico.Atualizar(cupom);
            }

            Assert.Equal(new[] { "promo-a", "promo-b" }, entregues);
            Assert.All(guardados, x => Assert.Equal("fixo", x.Tipo));
            // Each update is expected to stamp DataAlteracao, and exactly two updates happen, one
            // per coupon handed out.
            repositorio.Verify(x => x.Atualizar(It.Is<CupomExternoPostgreSql>(c => c.Resgatado && c.DataAlteracao.HasValue)), Times.Exactly(2));
        }

        [Theory]
        [InlineData("fixo", "fixo")]
        [InlineData("porcentagem", "porcentagem")]
        [InlineData("produto", "produto")]
        [InlineData("frete", "")]
        public void ThePrizeCategoryGivesTheExternalCouponType(string categoria, string tipo)
        {
            var categorias = new Dictionary<string, Guid>
            {
                ["fixo"] = Settings.PremioCategoriaIdFixo, ["porcentagem"] = Settings.PremioCategoriaIdPorcentagem,
                ["produto"] = Settings.PremioCategoriaIdProduto, ["frete"] = Settings.PremioCategoriaIdFreteGratis
            };

            // Only the fixed, percentage and product categories have an external coupon type; free
            // shipping maps to an empty string.
            Assert.Equal(tipo, new CupomExternoService(new Mock<ICupomExternoRepository>().Object).Tipo(categorias[categoria]));
        }

        [Theory]
        [InlineData(" FIXO ", true, false, false)]
        [InlineData("Porcentagem", false, true, false)]
        [InlineData("frete-gratis ", false, false, true)]
        public void AnExternalCouponTypeIsReadWhateverItsCase(string tipo, bool fixo, bool porcentagem, bool freteGratis)
        {
            var servico = new CupomExternoService(new Mock<ICupomExternoRepository>().Object);

            // Each check trims the type and ignores case, and exactly one of the three is true for
            // each sample.
            Assert.Equal((fixo, porcentagem, freteGratis), (servico.Fixo(tipo), servico.Porcentagem(tipo), servico.FreteGratis(tipo)));
        }

        [Fact]
        public void PartnerCouponUsesAreKeyedByOrderShopAndCode()
        {
            var guardados = new List<CupomExternoParceiroPostgreSql>();
            var repositorio = new Mock<ICupomExternoParceiroRepository>();
            repositorio.Setup(x => x.Adicionar(It.IsAny<CupomExternoParceiroPostgreSql>())).Callback<CupomExternoParceiroPostgreSql>(guardados.Add);
            // JaCadastrado compares only the key, so the key alone decides whether a use counts as
            // already stored.
            repositorio.Setup(x => x.JaCadastrado(It.IsAny<CupomExternoParceiroPostgreSql>())).Returns((CupomExternoParceiroPostgreSql f) => guardados.Any(x => x.Chave == f.Chave));
            var servico = new CupomExternoParceiroService(repositorio.Object);
            CupomExternoParceiroViewModel Uso(string pedido, string cupom) => new CupomExternoParceiroViewModel
            {
                StoreId = _loja, OrderId = pedido, Coupon = cupom, Email = "cliente@exemplo.test", PartnerId = Settings.GrupoParceiroTrayId,
                Object = JsonConvert.SerializeObject(new { order = pedido, coupon = cupom }), AccountManager = "webhook"
            };

            servico.Adicionar(Uso("1001", "PROMO10"));
            servico.Adicionar(Uso("1002", "PROMO10"));

            // The coupon code is stored in lower case.
            Assert.Equal(new[] { "promo10", "promo10" }, guardados.Select(x => x.Cupom));
            // The same coupon used on two orders gives two distinct keys, so the order is part of
            // the key.
            Assert.Equal(2, guardados.Select(x => x.Chave).Distinct().Count());
            // A re-check with the same order and the code in another case counts as already
            // stored, so the key is built from the lowered code.
            Assert.True(servico.JaCadastrado(Uso("1001", "promo10")));
            Assert.False(servico.JaCadastrado(Uso("1003", "PROMO10")));
            var semObjeto = Uso("1004", "PROMO10");
            semObjeto.Object = null;
            // A use without its serialized object is refused, and the message names the field.
            Assert.Contains("Objeto", Assert.Throws<Exception>(() => servico.Adicionar(semObjeto)).Message);
            Assert.Equal(2, guardados.Count);
        }
    }
}
