/*
 * Builds the Vindi side of a billing test over a fresh API key. One mocked financial-data
 * repository over the Lojas table is handed to both the customer and the subscription services.
 * The subscription service is also given the same Clientes, Planos and Faturas instances the test
 * reads from. A test creates a product-backed plan with Plano and a customer with Cliente. It then
 * subscribes with Assinar, or only builds the request with Pedido, and checks the outcome through
 * Assinatura and FaturasDo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Services;
using LordaVio.Shared.Domain.Application.Vindi;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Domain.ViewModels.Vindi;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    /// <summary>The Vindi services wired as the caller's container wires them, over a Vindi account of the test's own.</summary>
    internal sealed class ContaVindi
    {
        /// <summary>
        /// Unique per instance, so every test works in an empty account of its own.
        /// </summary>
        public readonly string ApiKey = "vindi-" + Guid.NewGuid().ToString("N");
        public readonly Tabela<LojaDadosFinanceiroPostgreSql> Lojas = new Tabela<LojaDadosFinanceiroPostgreSql>(x => x.MembroPaiId);
        public readonly VindiClienteService Clientes;
        public readonly VindiPlanoService Planos;
        public readonly VindiProdutoService Produtos;
        public readonly VindiAssinaturaService Assinaturas;
        public readonly VindiTransacaoService Transacoes;
        public readonly VindiPerfilDePagamentoService Perfis;
        public readonly VindiDescontoService Descontos;
        public readonly FaturaVindiService Faturas;

        public ContaVindi()
        {
            // One repository instance for both VindiClienteService and VindiAssinaturaService, so
            // a customer row stored by one is visible to the other.
            var repositorio = Tabela<LojaDadosFinanceiroPostgreSql>.Financeiro(Lojas).Object;
            Clientes = new VindiClienteService(new ClienteVindiService(ApiKey), repositorio);
            Planos = new VindiPlanoService(new PlanoVindiService(ApiKey));
            Produtos = new VindiProdutoService(new ProdutoVindiService(ApiKey));
            Transacoes = new VindiTransacaoService(new TransacaoVindiService(ApiKey));
            Perfis = new VindiPerfilDePagamentoService(new PerfilDePagamentoVindiService(ApiKey));
            Descontos = new VindiDescontoService(new DescontoVindiService(ApiKey));
            Faturas = new FaturaVindiService(ApiKey);
            // Clientes, Planos and Faturas are the fields' own instances, while the raw plan and
            // product services passed here are new ones over the same key.
            Assinaturas = new VindiAssinaturaService(Clientes, new PlanoVindiService(ApiKey), repositorio, new AssinaturaVindiService(ApiKey),
                Faturas, new ProdutoVindiService(ApiKey), Planos, new NotaFiscalService(ApiKey));
        }

        /// <summary>A plan of one product at the price; returns the product's id.</summary>
        public long Plano(string codigo, decimal preco)
        {
            Produtos.AdicionarOuAtualizar(new ProdutoAddVindiModel { Code = codigo, Name = "Produto " + codigo, Status = "active", PricingSchema = new PricingSchemaProdutoVindiModel { Price = preco } });
            // The product's id is read back by listing on its code; Single throws if the code
            // matches no product or several.
            var produto = Produtos.Listar(new FiltroProdutoViewModel { Code = codigo }).Products.Single().Id;
            // A monthly plan whose only product is the one just created, sharing its code.
            Planos.Adicionar(new PlanoAddVindiViewModel { Code = codigo, Name = "Plano " + codigo, IntervalType = "months", IntervalCount = 1, Status = "active", ProductId = produto });
            return produto;
        }

        /// <summary>The shop as a Vindi customer (its code is the shop's id); returns the customer's id.</summary>
        public long Cliente(Guid loja, string nome, string cnpj)
        {
            // The customer's code is the shop's id as text, and the listing below finds the
            // customer by that same code.
            Clientes.AdicionarOuAtualizar(new ClienteAddVindiViewModel
            {
                Code = loja.ToString(), Name = nome, Email = $"financeiro@{loja:N}.test", Cnpj = cnpj, Phone = "(11) 98765-4321",
                Street = "Rua das Flores", Number = "100", Neighborhood = "Centro", City = "São Paulo", State = "sp", Zipcode = "01001-000",
                Application = SettingsEnum.App.ProgramaFidelidade
            });
            // Single throws unless exactly one customer carries the shop's code.
            return Clientes.Listar(new FiltroClienteViewModel { Code = loja.ToString() }).Customers.Single().Id;
        }

        public void Assinar(Guid loja, string plano, params string[] extras)
        {
            Assinaturas.Adicionar(Pedido(loja, plano, extras));
        }

        public AssinaturaAddVindiViewModel Pedido(Guid loja, string plano, params string[] extras)
        {
            // The main plan goes in PlanId and any extras in PlanIds; with no extras PlanIds is an
            // empty list, not null.
            return new AssinaturaAddVindiViewModel { StoreId = loja, AppId = SettingsEnum.App.ProgramaFidelidade, PlanId = plano, PlanIds = extras.ToList(), PaymentMethodCode = "credit_card", AccountManager = "gerente@lordavio.test" };
        }

        public SubscriptionAssinaturaVindiModel Assinatura(Guid loja)
        {
            // Single makes the caller fail unless the shop has exactly one subscription in the
            // ProgramaFidelidade app.
            return Assinaturas.Listar(new FiltroAssinaturaViewModel { StoreId = loja, AppId = SettingsEnum.App.ProgramaFidelidade }).Subscriptions.Single();
        }

        public List<BillResultadoFaturaVindiModel> FaturasDo(long cliente)
        {
            // Bills filtered by the customer id that Cliente returns.
            return Faturas.Listar(new FiltroFaturaVindiModel { CustomerId = cliente }).Bills;
        }
    }
}
