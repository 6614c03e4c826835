/*
 * Builds the Iugu side of a billing test from one fresh API key, which every service shares. It
 * wires a mocked financial-data repository over an in-memory table, and the four partner services
 * are looked up by their Tipo. Tests add plans with Plano and register shops through Registrar or
 * Obter. They then read back both the Iugu account (Clientes, Assinaturas) and the rows kept in
 * Lojas. Loja fills in a complete card-paying shop form whose id, e-mail and card token all come
 * from a new Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Models;
using LordaVio.Shared.Data.Partners.Outros.Iugu.Services;
using LordaVio.Shared.Domain.Application;
using LordaVio.Shared.Domain.Application.Assinatura;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using Moq;
using IuguMeioDePagamento = LordaVio.Shared.Data.Partners.Outros.Iugu.Services.MeioDePagamentoService;
using IuguPlano = LordaVio.Shared.Data.Partners.Outros.Iugu.Services.PlanoService;
using PlanoAssinatura = LordaVio.Shared.Domain.Application.Assinatura.PlanoService;
using MeioDePagamentoAssinatura = LordaVio.Shared.Domain.Application.Assinatura.MeioDePagamentoService;

namespace LordaVio.Shared.Domain.Tests.Billing
{
    /// <summary>The Iugu services wired as the caller's container wires them, over an Iugu account of the test's own.</summary>
    internal sealed class ContaIugu
    {
        /// <summary>
        /// A new Guid per instance gives each ContaIugu an account of its own, so plans, customers
        /// and subscriptions made by one test are not seen by another.
        /// </summary>
        public readonly string ApiKey = "iugu-" + Guid.NewGuid().ToString("N");
        public readonly Tabela<LojaDadosFinanceiroPostgreSql> Lojas = new Tabela<LojaDadosFinanceiroPostgreSql>(x => x.MembroPaiId);
        /// <summary>
        /// Built over Lojas, so whatever the services store through this repository can be read
        /// back with Lojas.Ler and Lojas.Todas, as the tests do after Adicionar and Suspender.
        /// </summary>
        public readonly Mock<ILojaDadosFinanceiroRepository> Financeiro;
        public readonly AssinaturaService Assinaturas;
        public readonly IuguService Iugu;
        public readonly List<IAssinaturaParceiroService> Parceiros;

        public ContaIugu()
        {
            Financeiro = Tabela<LojaDadosFinanceiroPostgreSql>.Financeiro(Lojas);
            Assinaturas = new AssinaturaService(ApiKey);
            Iugu = new IuguService(new IuguPlano(ApiKey));
            Parceiros = new List<IAssinaturaParceiroService>
            {
                new AssinaturaParceiroService(Assinaturas, Financeiro.Object),
                new ClienteAssinaturaServie(new ClienteService(ApiKey)),
                new MeioDePagamentoAssinatura(new IuguMeioDePagamento(ApiKey)),
                new PlanoAssinatura(new IuguPlano(ApiKey))
            };
        }

        /// <summary>
        /// Picks the partner by its Tipo (the tests use cliente, pagamento, plano and assinatura);
        /// Single throws when no partner, or more than one, has that type.
        /// </summary>
        public object Obter(string tipo, LojaDadosFinanceiroViewModel loja) => Parceiros.Single(x => x.Tipo == tipo).Obter(loja);

        /// <summary>The shop becomes an Iugu customer, kept in the shop's financial data as LojaDadosFinanceiroService keeps it.</summary>
        public object Registrar(LojaDadosFinanceiroViewModel loja)
        {
            var cliente = Obter("cliente", loja);
            // Runs after the cliente call because that call fills loja.SubscriptionStoreId with
            // the new customer's id (IuguTests checks this), and that id is stored here as
            // AssinaturaLojaId.
            Lojas.Gravar(new LojaDadosFinanceiroPostgreSql { MembroPaiId = loja.StoreId, ResponsavelCadastro = loja.AccountManager, AssinaturaLojaId = loja.SubscriptionStoreId });
            return cliente;
        }

        public void Plano(string identificador, string nome, int centavos)
        {
            // A plan billed every single month; centavos is in cents, so 19990 is R$ 199,90.
            Iugu.AdicionarPlano(new PlanoResponseModels { identifier = identificador, name = nome, interval_type = "months", interval = 1, value_cents = centavos, billing_days = 5 });
        }

        /// <summary>A customer of the account subscribed to the plan, the shop's id in the subscription's "StoreId".</summary>
        public ItemAssinaturaListaModels Assinar(string nome, string cnpj, string plano, Guid loja)
        {
            // Creates the customer straight on the account, with no partner service or financial
            // row involved, so only Iugu knows of this shop.
            var cliente = new ClienteService(ApiKey).Adicionar(new ClienteAdicionarModels { name = nome, email = $"{loja:N}@loja.test", cpf_cnpj = cnpj });
            return Assinaturas.Adicionar(new AssinaturaAdicionarModels
            {
                customer_id = cliente.Id, plan_identifier = plano,
                custom_variables = new List<VariavelAssinaturaAdicionarModels> { new VariavelAssinaturaAdicionarModels { name = "StoreId", value = loja.ToString() } }
            });
        }

        public List<ItemClienteModels> Clientes() => new ClienteService(ApiKey).Listar(0).Items;

        /// <summary>What the shop's owner fills in to subscribe, paying by card.</summary>
        public static LojaDadosFinanceiroViewModel Loja(string nome, string plano)
        {
            var loja = Guid.NewGuid();
            // Every field the subscription flow checks is filled, so tests reach an error path by
            // changing a single field such as BirthDate, CouponCode or PlanId.
            return new LojaDadosFinanceiroViewModel
            {
                StoreId = loja, NameCompany = nome, Email = $"Financeiro@{loja:N}.test", Document = "12.345.678/0001-90", BirthDate = new DateTime(1985, 5, 20),
                Telephone = "(11) 98765-4321", Address = "Rua das Flores", Number = "100", District = "Centro", City = "São Paulo", State = "SP",
                ZipCode = "01001-000", PlanId = plano, AccountManager = "gerente@lordavio.test", CreditCard = new CartaoAssinaturaLojaViewModel { Token = "tok-" + loja }
            };
        }
    }
}
