/*
 * Declares the client surface for the LojaIntegrada e-commerce partner models: products, prices,
 * stock, variations, orders, payment forms, HTML blocks, free shipping, coupons and customers.
 * Every method except Coupon takes an apiKey string first; Coupon takes a tokenApi string instead.
 * List methods page through limit and offset. Offset defaults to 0, and limit defaults to 1000 for
 * product catalogs and to 20 for orders, HTML, coupons and customers. Single-item lookups are
 * overloads that replace the paging integers with an id string or long.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.LojaIntegrada.Models;
using LordaVio.Shared.Domain.Entities;
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface ILojaIntegradaService
    {
        ProdutoDetalheModels ProdutoPorSku(string apiKey, string sku);

        long ListarTotalClientes(string apiKey);

        /// <summary>
        /// Uses the same limit and offset defaults as the order and customer lists and returns only
        /// a bool.
        /// </summary>
        bool ValidApi(string apiKey, int limit = 20, int offset = 0);

        /// <summary>
        /// Combines an award Guid, a customer document, a store Guid and a MembroCliente. isCoupon
        /// defaults to true, and the result is a string-to-string dictionary rather than a coupon
        /// model.
        /// </summary>
        Dictionary<string, string> Coupon(Guid awardid, string document, Guid storeId, string tokenApi, MembroCliente member, bool isCoupon = true);

        ProdutoModels ProdutoListarTodos(string apiKey, int limit = 1000, int offset = 0);

        ProdutoModels ProdutoListarTodosPor(string apiKey, string sku);

        /// <summary>
        /// Chosen by argument type: a string produtoId returns a single ObjectProdutoModels, while
        /// int arguments select the paged ProdutoModels overload above.
        /// </summary>
        ObjectProdutoModels ProdutoListarTodos(string apiKey, string produtoId);

        ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, int limit = 1000, int offset = 0);

        /// <summary>
        /// Overload resolution picks by argument type. ProdutoListarImagemProduto(key, 5) binds to
        /// the int limit overload, because an int-to-int match beats int-to-long.
        /// ProdutoListarImagemProduto(key, 5L) binds here with code 5.
        /// </summary>
        ProdutoImagemModels ProdutoListarImagemProduto(string apiKey, long code);

        ProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, int limit = 1000, int offset = 0);

        /// <summary>
        /// Busca na api do e-commerce o estoque do produto indicado
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        ObjectProdutoEstoqueModels ProdutoListarPrecoProdutoEstoque(string apiKey, string id);

        /// <summary>
        /// Retorna os dados do produto e a grade de variação do mesmo
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="urlMarcaVariacao"></param>
        /// <returns></returns>
        ObjectGradeVariacaoModels ProdutoListarVariacao(string apiKey, string urlMarcaVariacao);

        /// <summary>
        /// A string id selects this single-product price lookup, while int arguments select the
        /// paged ProdutoPrecoModels overload.
        /// </summary>
        ObjectProdutoPrecoModels ProdutoListarPrecoProduto(string apiKey, string id);

        ProdutoEstoqueModels ProdutoListarEstoqueProduto(string apiKey, int limit = 1000, int offset = 0);

        /// <summary>
        /// Returns a long, the same type that PedidoAdicionarRastreio and PedidoListarPedido take
        /// for the order.
        /// </summary>
        long PedidoAdicionar(string apiKey, PedidoAddModels model);

        PedidoRastreioModels PedidoAdicionarRastreio(string apiKey, long pedidoId, string rastreio);

        PedidoModels PedidoListarTodos(string apiKey, int limit = 20, int offset = 0);

        /// <summary>
        /// Filters by a customer id string and an int situacaoId, placed before the paging pair.
        /// </summary>
        PedidoModels PedidoListarTodos(string apiKey, string clienteId, int situacaoId, int limit = 20, int offset = 0);

        PedidoModels PedidoListarTodos(string apiKey, DateTime data, int limit = 20, int offset = 0);

        /// <summary>
        /// The second int here is situacao, whereas in the first PedidoListarTodos overload it is
        /// limit; named arguments keep the two from being confused.
        /// </summary>
        PedidoModels PedidoListarTodos(string apiKey, int situacao, int limit = 20, int offset = 0);

        /// <summary>
        /// Combines the situacao filter and the DateTime filter of the two overloads above.
        /// </summary>
        PedidoModels PedidoListarTodos(string apiKey, int situacao, DateTime data, int limit = 20, int offset = 0);

        PedidoDetalheModels PedidoListarPedido(string apiKey, long pedido);

        FormaDePagamentoModels PedidoListarFormaDePagamento(string apiKey, int limit = 20, int offset = 0);

        HtmlModels HtmlListarTodos(string apiKey, int limit = 20, int offset = 0);

        bool HtmlExiste(string apiKey, string id);

        HtmlResultModels HtmlAdicionar(string apiKey, HtmlAddModels model);

        /// <summary>
        /// The id of the block to change comes last, after the update model.
        /// </summary>
        HtmlResultModels HtmlAtualizar(string apiKey, HtmlUpdateModels model, string id);

        FreteGratisModels FreteGratisListarTodos(string apiKey, int limit = 20, int offset = 0);

        EnvioModels FreteGratisListarFormaDeEnvio(string apiKey, int limit = 20, int offset = 0);

        CupomModels CupomListarTodos(string apiKey, int limit = 20, int offset = 0);

        CupomModels CupomListarTodosPor(string apiKey, string code);

        bool CupomExiste(string apiKey, string id);

        /// <summary>
        /// Buscar informações do cupom de acordo com o id fornecido.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        ObjectCupomModels CupomBuscar(string apiKey, string id);

        bool VerificarCupomUtilizado(string apiKey, string id);

        ObjectCupomModels CupomAdicionar(string apiKey, CupomAddModels model);

        /// <summary>
        /// Takes the same CupomAddModels as CupomAdicionar plus the target id, but returns the
        /// list-shaped CupomModels rather than ObjectCupomModels.
        /// </summary>
        CupomModels CupomAtualizar(string apiKey, CupomAddModels model, string id);

        ClienteModels ClienteListarTodos(string apiKey, int limit = 20, int offset = 0);

        ClienteModels ClienteListarTodosDataModificacao(string apiKey, int limit = 20, int offset = 0);

        ClienteEnderecoModels ClienteListarTodosEnderecos(string apiKey, int limit = 20, int offset = 0);

        ClienteDetalheModels ClienteListarPorCliente(string apiKey, string cliente, int limit = 20, int offset = 0);

        /// <summary>
        /// Returns object, so callers must cast or inspect the result to use it.
        /// </summary>
        object ClienteAdicionarCliente(string apiKey, ClienteAddModels model);

        /// <summary>
        /// Has the same parameters as the DateTime overload of PedidoListarTodos; only the method
        /// name tells them apart.
        /// </summary>
        PedidoModels PedidoListarTodosPorPeriodo(string apiKey, DateTime data, int limit = 20, int offset = 0);
    }
}
