/*
 * Checks that the Bling service, built from its customer and order clients, stores an order posted
 * for a registered account, lists it back on page 1 and accepts the account as a valid key.
 */
using System;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Services;
using Xunit;
using Bl = LordaVio.Shared.Data.Partners.ERP.Bling;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class ErpClientsTests
    {
        /// <summary>
        /// A unique account per instance keeps other tests' orders out of the single-item
        /// assertion.
        /// </summary>
        private readonly string _conta = "erp-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void Bling_keeps_the_accounts_orders_and_checks_its_key()
        {
            PartnerStore.RegisterShop("Bling", _conta);
            var bling = new BlingService(new Bl.Services.ClienteService(), new Bl.Services.PedidoService());

            bling.Pedido(_conta, new Bl.Models.PedidosModels { Pedido = new Bl.Models.PedidoBlingModels { Situacao = "Atendido", Data = DateTime.Today, Totalvenda = "100" } });

            // Page 1 holds only the one order posted above, with its sale total kept as the string
            // "100".
            Assert.Equal("100", Assert.Single(bling.PedidoListarTodos(_conta, 1).Retorno.Pedidos).Pedido.Totalvenda);
            Assert.True(bling.ValidApi(_conta));
        }
    }
}
