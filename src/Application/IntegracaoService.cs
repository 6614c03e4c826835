/*
 * Application service for a shop's partner integrations, delegating storage to
 * IIntegracaoRepository. Reads turn the view model into an IntegracaoPostgreSql filter through
 * Filtro. Writes go through one public method per partner, and each passes that partner's group id
 * from Settings to Salvar. Salvar builds a whole record and, when the shop already has one for
 * that partner, copies its Id and creation data before calling Adicionar.
 * AtualizarProdutoECatalogo instead loads the stored record, changes only its catalog fields and
 * hands it back to Adicionar.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Application
{
    public class IntegracaoService : BaseService, IIntegracaoService
    {
        private readonly IIntegracaoRepository _integracaoRepository;

        public IntegracaoService(IIntegracaoRepository integracaoRepository)
        {
            _integracaoRepository = integracaoRepository;
        }

        public DadosPlanoPorLojaViewModel ObterDadosParaValidarPlanoDaLoja(Guid membroPaiId)
            => _integracaoRepository.ObterDadosParaValidarPlanoDaLoja(membroPaiId);

        public IEnumerable<IntegracaoPostgreSql> ListarPaginado(IntegracaoViewModel filtro)
            => _integracaoRepository.ListarPaginado(Filtro(filtro));

        public IEnumerable<IntegracaoPostgreSql> ListarPorParceiro(IntegracaoViewModel filtro)
            => _integracaoRepository.ListarPorParceiro(Filtro(filtro));

        public IEnumerable<IntegracaoPostgreSql> Listar(IntegracaoViewModel filtro)
            => _integracaoRepository.Listar(Filtro(filtro));

        public IntegracaoPostgreSql Obter(IntegracaoViewModel filtro)
            => _integracaoRepository.Obter(Filtro(filtro));

        public void Migrar()
            => _integracaoRepository.Migrar();

        public TotalIntegracoesPostgreSql ListarTotalIntegracoesPorParceiro()
            => _integracaoRepository.ObterTotalPorParceiro();

        public void AtualizarTotalCliente(IntegracaoViewModel obj)
        {
            // The filter fields (shop, partner, api key, paging) identify the record. Only the
            // customer total and the person making the change are added on top of them.
            var filtro = Filtro(obj);
            filtro.TotalCliente = obj.TotalCustomer;
            // When ResponsibleForChange is null, the account manager is recorded instead.
            filtro.ResponsavelAlteracao = obj.ResponsibleForChange ?? obj.AccountManager;
            _integracaoRepository.AtualizarTotalCliente(filtro);
        }

        public void AtualizarProdutoECatalogo(IntegracaoViewModel obj)
        {
            // Looks the record up with the same filter and never creates one. Any field not set
            // below keeps its stored value, because the loaded entity is what gets saved.
            var integracao = _integracaoRepository.Obter(Filtro(obj));
            if (integracao == null)
                throw new Exception("Nenhuma integração encontrada.");

            integracao.CadastrarCatalogo = obj.RegisterCatalog;
            integracao.ProdutoACadastrar = obj.ProductsToRegister;
            integracao.CadastrarCuponsDescontoCatalogo = obj.RegisterCouponsDiscountCatalog;
            integracao.CadastrarCuponsReaisCatalogo = obj.RegisterRealCouponsCatalog;
            integracao.XmlProduto = obj.XmlProduct;
            // Always the current Brasília time here, whereas Salvar prefers a date supplied by the
            // caller.
            integracao.DataAlteracao = Util.DataHoraBrasilia;
            integracao.ResponsavelAlteracao = obj.ResponsibleForChange ?? obj.AccountManager;
            _integracaoRepository.Adicionar(integracao);
        }

        /// <summary>
        /// Every partner method differs only in the group id. Settings ids that have no method
        /// here, such as GrupoParceiroYampiId, cannot be saved through this service.
        /// </summary>
        public void LojaIntegrada(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroLojaIntegradaId);
        public void Irroba(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroIrrobaId);
        public void NuvemShop(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroNuvemId);
        public void BwCenter(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroBwCenterId);
        public void Shopify(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroShopifyId);
        public void Beetalabs(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroBetalabsId);
        public void LojaFisica(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroLojaFisicaId);
        public void TrayCommerce(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroTrayId);
        public void TrayCorp(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroTrayCorpId);
        public void WBuy(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroWBuyId);
        public void Vtex(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroVtexId);
        public void Dooca(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroDoocaId);
        public void Magento(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroMagentoId);
        public void WooCommerce(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroWooCommerceId);
        public void Jet(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroJetNeoId);
        public void Ecom(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroEcomPlusId);
        public void Bis2Bis(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroBis2BisId);
        public void Bling(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroBlingId);
        public void Tiny(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroTinyId);
        public void Ecosys(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroEccosysId);
        public void Vhsys(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroVhsysId);
        public void Omie(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroOmieId);
        public void Kruzer(IntegracaoViewModel obj) => Salvar(obj, Settings.GrupoParceiroKruzerId);

        /// <summary>
        /// Campos falls back to "*" when Fields is null, empty or only blanks, because Util.IsNull
        /// treats blank text as null. For example, Fields " " gives "*". All other values are
        /// copied unchanged.
        /// </summary>
        private static IntegracaoPostgreSql Filtro(IntegracaoViewModel filtro)
        {
            return new IntegracaoPostgreSql
            {
                MembroPaiId = filtro.StoreId,
                GrupoParceiroId = filtro.GroupPartnerId,
                ApiKey = filtro.ApiKey,
                Campos = Util.IsNull(filtro.Fields) ? "*" : filtro.Fields,
                Limit = filtro.Limit,
                Offset = filtro.Offset,
                Query = filtro.Query
            };
        }

        private void Salvar(IntegracaoViewModel obj, Guid grupoParceiroId)
        {
            // The caller's view model is changed, so it still carries this partner id after the
            // call returns.
            obj.GroupPartnerId = grupoParceiroId;

            var integracao = new IntegracaoPostgreSql();
            integracao.PreencherCamposBasicos(obj);
            integracao.Ativo = obj.Active;
            integracao.ApiKey = obj.ApiKey;
            integracao.ChaveSeguranca = obj.SecurityKey;
            integracao.Usuario = obj.User;
            integracao.Senha = obj.Password;
            integracao.SubdominioParceiro = obj.SubdomainPartner;
            integracao.DataInicioVenda = obj.DateStartSale;
            integracao.Presente = obj.Gift;
            integracao.XmlProduto = obj.XmlProduct;
            integracao.StatusGerarPontos = obj.StatusGeneratePoints;
            integracao.SituacaoGerarPontos = obj.SituationGeneratePoints;
            integracao.TotalCliente = obj.TotalCustomer;
            integracao.MediaOuValorACalcularPontos = obj.MediaOrValueCalculatePoints;

            // The lookup matches only the shop and the partner, not the api key, which keeps a
            // single record per shop and partner. When nothing matches, Id and the creation and
            // change fields stay as PreencherCamposBasicos left them.
            var atual = _integracaoRepository.Obter(new IntegracaoPostgreSql { MembroPaiId = obj.StoreId, GrupoParceiroId = grupoParceiroId });
            if (atual != null)
            {
                integracao.Id = atual.Id;
                integracao.DataCadastro = atual.DataCadastro;
                integracao.ResponsavelCadastro = atual.ResponsavelCadastro;
                // A change date sent by the caller wins; otherwise the current Brasília time is
                // used.
                integracao.DataAlteracao = obj.DataChange ?? Util.DataHoraBrasilia;
                integracao.ResponsavelAlteracao = obj.ResponsibleForChange ?? obj.AccountManager;
            }

            _integracaoRepository.Adicionar(integracao);
        }
    }
}
