/*
 * Stands in for the repositories behind a member's prize redemption, so that tests can resolve the
 * real partner services from Container and inspect what they write. The constructor wires the
 * points balance and the two write paths (points entries and prize coupons) to in-memory lists.
 * Premio and Integracao then add a prize and the shop's platform link on demand. Each instance
 * gets a fresh StoreId, so the member's e-mail and every setup are distinct per test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.SqlServer;
using LordaVio.Shared.Domain.Interfaces.Repositories.Sql;
using LordaVio.Shared.Packages.Common.Configurations;
using Moq;

using LordaVio.Shared.Domain.Tests.Support;

namespace LordaVio.Shared.Domain.Tests.PartnersA
{
    /// <summary>
    /// A shop's member redeeming a prize through a platform's API client, as the caller's repositories hold it: the
    /// member's points balance (less what was redeemed), the shop's prizes, its link to the platform; what the legacy
    /// points engine and the prize-coupon service store is kept in Lancamentos and Cupons.
    /// </summary>
    internal sealed class Resgate
    {
        /// <summary>
        /// The member's document. The Saldo setup matches on it, and callers pass it to the
        /// services as the customer's identifier.
        /// </summary>
        public const string Documento = "52998224725";

        /// <summary>
        /// Maps the category keys that Premio accepts to the configured category ids. Any other key
        /// throws KeyNotFoundException from the indexer.
        /// </summary>
        public static readonly Dictionary<string, Guid> Categorias = new Dictionary<string, Guid>
        {
            ["fixed"] = Settings.PremioCategoriaIdFixo,
            ["discount"] = Settings.PremioCategoriaIdPorcentagem,
            ["free-shipping"] = Settings.PremioCategoriaIdFreteGratis,
            ["other"] = Settings.PremioCategoriaIdProduto,
        };

        public readonly Container Container = new Container();
        public readonly Guid StoreId = Guid.NewGuid();
        public readonly MembroCliente Membro;
        public readonly List<MotorDePonto> Lancamentos = new List<MotorDePonto>();
        public readonly List<PremioCupom> Cupons = new List<PremioCupom>();

        public Resgate(decimal saldo)
        {
            Membro = new MembroCliente { Id = Guid.NewGuid().ToString(), Email = $"ana-{StoreId:N}@example.com", Firstname = "Ana", StoreId = StoreId.ToString(), Document = Documento };
            var motor = Container.Repo<IMotorDePontoRepository>();
            // The balance is recomputed on each call as the opening saldo plus every recorded
            // entry. Debits written through Adicionar therefore lower what later calls see: with
            // 1000 and four entries of -200, the fifth call returns 200. Only calls whose entry
            // carries this StoreId and Documento get this value.
            motor.Setup(r => r.Saldo(It.Is<MotorDePonto>(m => m.MembroPaiId == StoreId && m.Documento == Documento))).Returns(() => saldo + Lancamentos.Sum(l => l.Pontos));
            // Captures each points entry the service writes, so tests can assert its sign, type
            // and partner.
            motor.Setup(r => r.Adicionar(It.IsAny<MotorDePonto>())).Callback<MotorDePonto>(Lancamentos.Add);
            Container.Repo<IPremioCupomRepository>().Setup(r => r.Adicionar(It.IsAny<PremioCupom>())).Callback<PremioCupom>(Cupons.Add);
        }

        public T Get<T>() => Container.Get<T>();

        public Guid Premio(string categoria, decimal pontos, decimal valorCupom, string produto = null)
        {
            // Sku and CodigoProduto both take produto, so a product-bound prize can be matched by
            // either field. The prize is created active.
            var premio = new Entities.SqlServer.Premio
            {
                Id = Guid.NewGuid(), MembroPaiId = StoreId, Nome = "Vale " + categoria, Descricao = "Use no carrinho", PremioCategoriaId = Categorias[categoria],
                Pontos = pontos, ValorCupom = valorCupom, Sku = produto, CodigoProduto = produto, Ativo = true
            };
            // Obter only finds prizes registered here, so an unregistered Guid models a missing
            // prize.
            Container.Repo<IPremioRepository>().Setup(r => r.Obter(premio.Id)).Returns(premio);
            return premio.Id;
        }

        /// <summary>The shop's link to the platform (its keys there).</summary>
        public void Integracao(Guid parceiro, string apiKey, string subdominio = null, string lojaId = null)
        {
            // Until this is called, no partner link exists for the shop, which is the case the
            // sem-integracao test relies on.
            Container.Repo<IMembroGrupoRepository>().Setup(r => r.ListarMembroPaiId(StoreId, parceiro))
                .Returns(new MembroGrupo { MembroId = StoreId, GrupoParceiroId = parceiro, ApiKeyParceiro = apiKey, SubdominioParceiro = subdominio, LojaId = lojaId, Ativo = true });
        }
    }
}
