/*
 * Contract for store integrations returning IntegracaoPostgreSql entities. It groups
 * plan-validation data for a parent member, filtered, paged and per-partner listings, migration,
 * per-partner totals, and product and customer-count updates. It also has one void method per
 * platform, each taking the same IntegracaoViewModel.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IIntegracaoService
    {
        /// <summary>
        /// Written with a fully qualified System.Guid because this file has no using System.
        /// </summary>
        DadosPlanoPorLojaViewModel ObterDadosParaValidarPlanoDaLoja(System.Guid membroPaiId);
        IEnumerable<IntegracaoPostgreSql> ListarPaginado(IntegracaoViewModel filtro);
        IEnumerable<IntegracaoPostgreSql> ListarPorParceiro(IntegracaoViewModel filtro);
        void Migrar();
        /// <summary>
        /// Takes no filter and returns a single TotalIntegracoesPostgreSql rather than a sequence.
        /// </summary>
        TotalIntegracoesPostgreSql ListarTotalIntegracoesPorParceiro();
        void AtualizarProdutoECatalogo(IntegracaoViewModel obj);
        IEnumerable<IntegracaoPostgreSql> Listar(IntegracaoViewModel filtro);
        void AtualizarTotalCliente(IntegracaoViewModel obj);
        IntegracaoPostgreSql Obter(IntegracaoViewModel filtro);
        /// <summary>
        /// From here on, each method is named after one platform and shares the signature
        /// void(IntegracaoViewModel). Adding a platform therefore means adding a member here and
        /// implementing it in every class that implements this interface.
        /// </summary>
        void LojaIntegrada(IntegracaoViewModel obj);
        void Irroba(IntegracaoViewModel obj);
        void NuvemShop(IntegracaoViewModel obj);
        void BwCenter(IntegracaoViewModel obj);
        void Shopify(IntegracaoViewModel obj);
        void Beetalabs(IntegracaoViewModel obj);
        void LojaFisica(IntegracaoViewModel obj);
        void TrayCommerce(IntegracaoViewModel obj);
        void TrayCorp(IntegracaoViewModel obj);
        void WBuy(IntegracaoViewModel obj);
        void Vtex(IntegracaoViewModel obj);
        void Dooca(IntegracaoViewModel obj);
        void Magento(IntegracaoViewModel obj);
        void WooCommerce(IntegracaoViewModel obj);
        void Jet(IntegracaoViewModel obj);
        void Ecom(IntegracaoViewModel obj);
        void Bis2Bis(IntegracaoViewModel obj);
        void Bling(IntegracaoViewModel obj);
        void Tiny(IntegracaoViewModel obj);
        void Ecosys(IntegracaoViewModel obj);
        void Vhsys(IntegracaoViewModel obj);
        void Omie(IntegracaoViewModel obj);
        void Kruzer(IntegracaoViewModel obj);
    }
}
