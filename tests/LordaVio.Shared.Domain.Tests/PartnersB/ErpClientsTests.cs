using System;
using System.Linq;
using LordaVio.Shared.Data;
using LordaVio.Shared.Domain.Services;
using Xunit;
using Bl = LordaVio.Shared.Data.Partners.ERP.Bling;
using Ec = LordaVio.Shared.Data.Partners.ERP.Eccosys;
using Om = LordaVio.Shared.Data.Partners.ERP.Omie;
using Ti = LordaVio.Shared.Data.Partners.ERP.Tiny;
using Vh = LordaVio.Shared.Data.Partners.ERP.Vhsys;

namespace LordaVio.Shared.Domain.Tests.PartnersB
{
    public class ErpClientsTests
    {
        private readonly string _conta = "erp-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void Bling_adds_orders_and_lists_them_by_situation_and_dates_and_finds_a_customer_by_document()
        {
            PartnerStore.RegisterShop("Bling", _conta);
            PartnerStore.Add("Bling", _conta, "customers", new Bl.Models.ContatoClienteResultModels { Id = "1", Cnpj = "123.456.789-09" });
            PartnerStore.Add("Bling", _conta, "customers", new Bl.Models.ContatoClienteResultModels { Id = "2", Cnpj = "987.654.321-00" });
            var bling = new BlingService(new Bl.Services.ClienteService(), new Bl.Services.PedidoService());
            foreach (var (situacao, dias, total) in new[] { ("Atendido", -1, "100"), ("Cancelado", -1, "50"), ("Atendido", -30, "70"), ("Em aberto", -2, "20") })
                bling.Pedido(_conta, new Bl.Models.PedidosModels { Pedido = new Bl.Models.PedidoBlingModels { Situacao = situacao, Data = DateTime.Today.AddDays(dias), Totalvenda = total } });

            var porSituacao = bling.PedidoListarTodosPorStatus(_conta, 1, DateTime.Today.AddDays(-7), "Atendido, Em aberto").Retorno.Pedidos;
            var porData = bling.PedidoListarTodos(_conta, 1, DateTime.Today.AddDays(-40), DateTime.Today.AddDays(-20)).Retorno.Pedidos;

            Assert.Equal(new[] { "100", "20" }, porSituacao.Select(p => p.Pedido.Totalvenda));
            Assert.Equal("70", Assert.Single(porData).Pedido.Totalvenda);
            Assert.Equal(new[] { "Atendido", "Cancelado", "Em aberto" }, bling.ListarStatus(_conta).Situacoes);
            Assert.Equal("1", Assert.Single(bling.ClienteListarPor(_conta, "12345678909").Retorno.Contatos).Id);
            Assert.Equal(2, bling.ClienteListarTodosClientes(_conta, 1).Retorno.Contatos.Count);
            Assert.True(bling.ValidApi(_conta));
        }

        [Fact]
        public void Tiny_lists_active_customers_and_orders_of_a_situation_since_a_day_and_finds_an_order()
        {
            PartnerStore.RegisterShop("Tiny", _conta);
            foreach (var (id, situacao) in new[] { ("1", "A"), ("2", "I"), ("3", "A") })
                PartnerStore.Add("Tiny", _conta, "customers", new Ti.Models.ContatoDetalheTinyClienteModels { Id = id, Situacao = situacao });
            foreach (var (id, situacao, dias) in new[] { ("10", "Entregue", -1), ("11", "Cancelado", -1), ("12", "entregue", -9) })
                PartnerStore.Add("Tiny", _conta, "orders", new Ti.Models.PedidoTinyModels { Id = id, Situacao = situacao, DataPedido = DateTime.Today.AddDays(dias) });
            var tiny = new TinyService(new Ti.Services.TinyClienteService(), new Ti.Services.TinyPedidoService());

            Assert.Equal(new[] { "1", "3" }, tiny.ListarTodosClientesAtivos(_conta).Retorno.Contatos.Select(c => c.Id));
            Assert.Equal(3, tiny.ListarTodosClientes(_conta).Retorno.Contatos.Count);
            Assert.Equal("10", Assert.Single(tiny.ListarPedidosPorData(_conta, DateTime.Today.AddDays(-7), "Entregue").Retorno.Pedidos).Id);
            Assert.Equal(3, tiny.ListarTodosPedidos(_conta).Retorno.Pedidos.Count);
            Assert.Equal("Cancelado", tiny.ListarPedidosPor(_conta, "11").Retorno.Pedido.Situacao);
            Assert.True(tiny.ValidApi(_conta));
        }

        [Fact]
        public void Omie_lists_customers_and_sales_a_page_at_a_time()
        {
            var chave = _conta + "|segredo";
            PartnerStore.RegisterShop("Omie", chave);
            foreach (var id in new long[] { 1, 2, 3 })
                PartnerStore.Add("Omie", chave, "customers", new Om.Models.ClienteCadastroOmieModels { CodigoClienteOmie = id });
            foreach (var id in new long[] { 10, 11 })
                PartnerStore.Add("Omie", chave, "orders", new Om.Models.PedidoVendaOmieModels { CodigoPedido = id });
            var omie = new OmieService(new Om.Services.ClienteService(), new Om.Services.VendaService());

            var segunda = omie.ListarClientes(new Om.Models.ClienteVendaHeaderModels { AppKey = _conta, AppSecret = "segredo", Pagina = 2, RegistrosPorPagina = 2 });

            Assert.Equal((2, 3L), (segunda.Pagina, Assert.Single(segunda.ClientesCadastro).CodigoClienteOmie));
            Assert.Equal(new long[] { 10, 11 }, omie.ListarPedidos(new Om.Models.ClienteVendaHeaderModels { AppKey = _conta, AppSecret = "segredo" }).PedidoVendaProduto.Select(p => p.CodigoPedido));
            Assert.True(omie.ValidApi(_conta, "segredo"));
        }

        [Fact]
        public void Vhsys_lists_orders_counter_sales_and_customers_since_a_date()
        {
            var chave = _conta + "|secret";
            PartnerStore.RegisterShop("Vhsys", chave);
            foreach (var (id, status, dias) in new[] { (1L, "Atendido", -1), (2L, "Cancelado", -1), (3L, "Atendido", -20), (4L, "atendido", -3) })
                PartnerStore.Add("Vhsys", chave, "orders", new Vh.Models.DataPedidoVhsysModels { IdPedido = id, StatusPedido = status, DataPedido = DateTime.Today.AddDays(dias) });
            PartnerStore.Add("Vhsys", chave, "counter-sales", new Vh.Models.DataVendaBalcaoModels { IdPedido = 9, StatusPedido = "Atendido", DataPedido = DateTime.Today });
            foreach (var (id, dias) in new[] { (7L, -1), (8L, -40) })
                PartnerStore.Add("Vhsys", chave, "customers", new Vh.Models.DataClienteVhsysModels { IdCliente = id, DataCadCliente = DateTime.Today.AddDays(dias) });
            var vhsys = new VhsysService(new Vh.Services.ClienteService(), new Vh.Services.PedidoService());
            var desde = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");

            Assert.Equal(new long[] { 1, 4 }, vhsys.ListarTodosPedidos(desde, "Atendido", _conta, "secret").Data.Select(p => p.IdPedido));
            Assert.Equal(new long[] { 4 }, vhsys.ListarTodosPedidos(desde, "Atendido", _conta, "secret", 250, 1).Data.Select(p => p.IdPedido));
            Assert.Equal(9, Assert.Single(vhsys.VendaBalcao(desde, "Atendido", _conta, "secret").Data).IdPedido);
            Assert.Equal(7, Assert.Single(vhsys.ListarTodosClientes(desde, _conta, "secret").Data).IdCliente);
            Assert.True(vhsys.ValidApi(_conta, "secret"));
        }

        [Fact]
        public void Eccosys_lists_customers_orders_and_pos_orders_from_an_offset()
        {
            var dominio = _conta + ".eccosys.com.br";
            var chave = dominio + "|tk";
            PartnerStore.RegisterShop("Eccosys", chave);
            foreach (var id in new long[] { 1, 2, 3 })
                PartnerStore.Add("Eccosys", chave, "orders", new Ec.Models.OrderModels { Id = id });
            PartnerStore.Add("Eccosys", chave, "pdvs", new Ec.Models.OrderPdvModels { Id = 50 });
            PartnerStore.Add("Eccosys", chave, "customers", new Ec.Models.CustomerModels { Id = 5, CpfCnpj = "12345678909" });
            var eccosys = new EccosysService(new Ec.Services.CustomerService(), new Ec.Services.OrderService());

            Assert.Equal(new long[] { 2, 3 }, eccosys.ListarTodosPedidos(dominio, "tk", 1).Select(p => p.Id));
            Assert.Equal(50, Assert.Single(eccosys.ListarTodosPdvs(dominio, "tk")).Id);
            Assert.Equal("12345678909", Assert.Single(eccosys.ListarTodosClientes(dominio, "tk")).CpfCnpj);
            Assert.True(eccosys.ValidApi(dominio, "tk"));
            Assert.False(eccosys.ValidApi(dominio, "outro"));
        }
    }
}
