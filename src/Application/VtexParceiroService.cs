/*
 * Fronts the VTEX data services behind IVtexParceiroService. Each method hands its
 * ConfiguracaoModel, plus any coupon or promotion argument, to one underlying service and returns
 * that service's result unchanged. Customers and addresses go to ClienteService, orders to
 * PedidoService, products to ProdutoService, and coupons and promotions to their own services.
 * Only ArquivarCupom and ApiValida add behaviour of their own: a console message and a
 * store-lookup check. The class keeps no state beyond the injected services, so calls need no
 * particular order.
 */
using System;
using System.Collections.Generic;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Services;
using ConfiguracaoModel = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.ConfiguracaoModel;
using CupomAddModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.CupomAddModels;
using CupomModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.CupomModels;
using DataClienteModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.DataClienteModels;
using EnderecoModel = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.EnderecoModel;
using EstoqueModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.EstoqueModels;
using LojaModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.LojaModels;
using PedidoModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.PedidoModels;
using PedidoObjetoModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.PedidoObjetoModels;
using PrecoObjetoModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.PrecoObjetoModels;
using ProdutoObjetoModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.ProdutoObjetoModels;
using ProdutoObjetoPorModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.ProdutoObjetoPorModels;
using PromocaoAddModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.PromocaoAddModels;
using PromocaoModels = LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models.PromocaoModels;

namespace LordaVio.Shared.Domain.Application
{
    public class VtexParceiroService : IVtexParceiroService
    {
        private readonly PrecoService _precoService;
        private readonly ProdutoService _produtoService;
        private readonly IPremioService _premioService;
        private readonly ClienteService _clienteService;
        private readonly PedidoService _pedidoService;
        private readonly EstoqueService _estoqueService;
        private readonly PromocaoService _promocaoService;
        private readonly CupomService _cupomService;
        private readonly Data.Partners.Ecommerce.Vtex.Services.LojaService _lojaService;

        /// <summary>
        /// The services are taken as concrete VTEX data classes, except the prize service, which
        /// comes through an interface; none is checked for null.
        /// </summary>
        public VtexParceiroService(ClienteService clienteService,
            PrecoService precoService,
            EstoqueService estoqueService,
            PedidoService pedidoService,
            IPremioService premioService,
            Data.Partners.Ecommerce.Vtex.Services.LojaService lojaService,
            CupomService cupomService,
            ProdutoService produtoService,
            PromocaoService promocaoService)
        {
            _precoService = precoService;
            _clienteService = clienteService;
            _pedidoService = pedidoService;
            _lojaService = lojaService;
            _cupomService = cupomService;
            _premioService = premioService;
            _estoqueService = estoqueService;
            _produtoService = produtoService;
            _promocaoService = promocaoService;
        }

        /// <summary>
        /// ValidarChavesService reads the returned pair's Key to decide whether customers were
        /// found; the Value holds the customer list.
        /// </summary>
        public KeyValuePair<string, IList<DataClienteModels>> ListarClientes(ConfiguracaoModel configuracao)
        {
            return _clienteService.Listar(configuracao);
        }

        /// <summary>
        /// Returns the same pair shape as ListarClientes, but is served by
        /// ClienteService.ListarTodos.
        /// </summary>
        public KeyValuePair<string, IList<DataClienteModels>> ListarTodosClientes(ConfiguracaoModel configuracao)
        {
            return _clienteService.ListarTodos(configuracao);
        }

        public List<DataClienteModels> ObterPorUserProfileId(ConfiguracaoModel configuracao)
        {
            return _clienteService.ObterClientePorUserProfileId(configuracao);
        }

        public LojaModels ObterLoja(ConfiguracaoModel configuracao)
        {
            return _lojaService.Obter(configuracao);
        }

        public EstoqueModels ObterEstoque(ConfiguracaoModel configuracao)
        {
            return _estoqueService.Obter(configuracao);
        }

        /// <summary>
        /// ValidarChavesService calls this with Page and a creation-date window already set on the
        /// configuration, then checks List for any entries.
        /// </summary>
        public PedidoModels ListarPedidos(ConfiguracaoModel configuracao)
        {
            return _pedidoService.Listar(configuracao);
        }

        public PedidoObjetoModels ObterPedido(ConfiguracaoModel configuracao)
        {
            return _pedidoService.Obter(configuracao);
        }

        public ProdutoObjetoModels ObterProduto(ConfiguracaoModel configuracao)
        {
            return _produtoService.Obter(configuracao);
        }

        public ProdutoObjetoPorModels ObterProdutoPor(ConfiguracaoModel configuracao)
        {
            return _produtoService.ObterPor(configuracao);
        }

        public PrecoObjetoModels ObterPreco(ConfiguracaoModel configuracao)
        {
            return _precoService.Obter(configuracao);
        }

        /// <summary>
        /// ValidarChavesService calls this after creating a promotion, with a coupon that carries
        /// that promotion's UtmSource and UtmCampaign.
        /// </summary>
        public CupomModels CadastrarCupom(ConfiguracaoModel configuracao, CupomAddModels cupom)
        {
            return _cupomService.Adicionar(configuracao, cupom);
        }

        public bool CupomUtilizado(ConfiguracaoModel configuracao, string codigoCupom)
        {
            return _cupomService.CupomUtilizado(configuracao, codigoCupom);
        }

        /// <summary>
        /// The success message is written only after Arquivar returns; if Arquivar throws, nothing
        /// is printed and the exception passes to the caller.
        /// </summary>
        public void ArquivarCupom(ConfiguracaoModel configuracao, string codigoCupom)
        {
            _cupomService.Arquivar(configuracao, codigoCupom);
            Console.WriteLine("Cupom arquivado com sucesso");
        }

        /// <summary>
        /// ValidarChavesService reads IdCalculatorConfiguration from the result to tell whether the
        /// promotion was accepted.
        /// </summary>
        public PromocaoModels CadastrarPromocao(ConfiguracaoModel configuracao, PromocaoAddModels promocao)
        {
            return _promocaoService.Adicionar(configuracao, promocao);
        }

        public PromocaoModels ObterPromocao(ConfiguracaoModel configuracao, string promocaoId)
        {
            return _promocaoService.Obter(configuracao, promocaoId);
        }

        /// <summary>
        /// Addresses come from ClienteService.ObterEnderecoPorId, using the same configuration
        /// object.
        /// </summary>
        public List<EnderecoModel> ObterEndereco(ConfiguracaoModel configuracao)
        {
            return _clienteService.ObterEnderecoPorId(configuracao);
        }

        /// <summary>
        /// A key counts as valid when the store lookup returns an object with a non-blank
        /// AccountName. A null store gives false, while an exception from the lookup is not caught
        /// and reaches the caller.
        /// </summary>
        public bool ApiValida(ConfiguracaoModel configuracao)
        {
            var lojaModels = ObterLoja(configuracao);
            return lojaModels != null && !string.IsNullOrWhiteSpace(lojaModels.AccountName);
        }
    }
}
