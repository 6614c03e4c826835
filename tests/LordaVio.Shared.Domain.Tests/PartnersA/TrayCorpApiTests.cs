/*
 * Exercises the TrayCorp cashback client against the in-memory partner backend, keyed by a
 * per-instance token. Loja builds one shop state: the partner link with the token as API key, the
 * registered shop, and optionally the customer and the conversion rule. Each test then calls
 * Coupon and asserts that no current-account credit was recorded, whether the call failed on a
 * missing precondition or with NotSupportedException.
 */
using System;
using LordaVio.Shared.Data;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Entities;
using LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;
using Xunit;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>The TrayCorp API client (cashback credited on the customer's current account).</summary>
    public class TrayCorpApiTests
    {
        private readonly string _token = "traycorp-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// The customer is registered under the member's e-mail, which is how the cashback customer
        /// is found. porcentagem null leaves no conversion rule set up for the shop.
        /// </summary>
        private Resgate Loja(decimal saldo, decimal? porcentagem, decimal valorMaximo, bool clienteNaTrayCorp = true)
        {
            var resgate = new Resgate(saldo);
            resgate.Integracao(Settings.GrupoParceiroTrayCorpId, _token);
            PartnerStore.RegisterShop("TrayCorp", _token);
            if (clienteNaTrayCorp)
                PartnerStore.Add("TrayCorp", _token, "customers", new CustomerModels { UsuarioId = 1, Nome = "Ana", Email = resgate.Membro.Email });
            if (porcentagem.HasValue)
                resgate.Container.Repo<IPontosMaisDinheiroCheckoutRepository>().Setup(r => r.ListarPor(resgate.StoreId))
                    .Returns(new PontosMaisDinheiroCheckout { MembroPaiId = resgate.StoreId, PorcentagemConversao = porcentagem.Value, ValorMaximo = valorMaximo });
            return resgate;
        }

        [Theory]
        [InlineData(0)]
        [InlineData(15)]
        public void No_cashback_is_credited_while_the_points_are_not_debited(decimal valorMaximo)
        {
            // 400 points with a 5% rule and a customer present, so every precondition holds, and
            // both caps of 0 and 15 are tried.
            var resgate = Loja(saldo: 400, porcentagem: 5, valorMaximo);

            // The legacy engine's ResgatarValorEmReais, which debits the points before the credit, is not implemented (first commit).
            Assert.Throws<NotSupportedException>(() => resgate.Get<ITrayCorpService>().Coupon(Resgate.Documento, resgate.StoreId, resgate.Membro));

            // Neither cap leads to a credit.
            Assert.Empty(PartnerStore.List<CurrentAccountEntry>("TrayCorp", _token, "credits"));
        }

        [Theory]
        [InlineData("sem-email", "Nenhum e-mail encontrado.")]
        [InlineData("sem-regra", "Desculpe, estamos definindo a regra, tente novamente mais tarde.")]
        [InlineData("sem-saldo", "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente novamente em sua próxima compra.")]
        public void No_cashback_is_credited_without_the_customer_the_rule_or_a_balance(string caso, string mensagem)
        {
            // Each case removes one precondition. sem-saldo starts at 0 points, sem-regra passes
            // no rule, and sem-email leaves the customer unregistered.
            var resgate = Loja(caso == "sem-saldo" ? 0 : 400, caso == "sem-regra" ? (decimal?)null : 5, 0, clienteNaTrayCorp: caso != "sem-email");

            var erro = Assert.Throws<Exception>(() => resgate.Get<ITrayCorpService>().Coupon(Resgate.Documento, resgate.StoreId, resgate.Membro));

            Assert.Equal(mensagem, erro.Message);
            Assert.Empty(PartnerStore.List<CurrentAccountEntry>("TrayCorp", _token, "credits"));
        }
    }
}
