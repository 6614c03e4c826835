/*
 * Declares VTEX calls, each taking a ConfiguracaoModel. It covers reads of promotion, stock,
 * price, product, order, store, address and customer data, creation of coupons and promotions,
 * coupon use checks and archiving, and an API validity check.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vtex.Models;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IVtexParceiroService
    {
        /// <summary>
        /// This is the only read that takes an explicit id besides the configuration.
        /// </summary>
        PromocaoModels ObterPromocao(ConfiguracaoModel configuracao, string promocaoId);
        EstoqueModels ObterEstoque(ConfiguracaoModel configuracao);
        PrecoObjetoModels ObterPreco(ConfiguracaoModel configuracao);
        ProdutoObjetoPorModels ObterProdutoPor(ConfiguracaoModel configuracao);
        ProdutoObjetoModels ObterProduto(ConfiguracaoModel configuracao);
        PedidoObjetoModels ObterPedido(ConfiguracaoModel configuracao);
        PedidoModels ListarPedidos(ConfiguracaoModel configuracao);
        /// <summary>
        /// Both Cadastrar members take an add-model and return the matching VTEX model type.
        /// </summary>
        CupomModels CadastrarCupom(ConfiguracaoModel configuracao, CupomAddModels cupom);
        PromocaoModels CadastrarPromocao(ConfiguracaoModel configuracao, PromocaoAddModels promocao);
        /// <summary>
        /// Takes the coupon code as a string and answers with a bool; ArquivarCupom takes the same
        /// code form.
        /// </summary>
        bool CupomUtilizado(ConfiguracaoModel configuracao, string codigoCupom);
        void ArquivarCupom(ConfiguracaoModel configuracao, string codigoCupom);
        LojaModels ObterLoja(ConfiguracaoModel configuracao);
        bool ApiValida(ConfiguracaoModel configuracao);
        /// <summary>
        /// Both customer listings return a string-keyed pair wrapping a list of DataClienteModels.
        /// </summary>
        KeyValuePair<string, IList<DataClienteModels>> ListarClientes(ConfiguracaoModel configuracao);
        KeyValuePair<string, IList<DataClienteModels>> ListarTodosClientes(ConfiguracaoModel configuracao);
        List<EnderecoModel> ObterEndereco(ConfiguracaoModel configuracao);
        List<DataClienteModels> ObterPorUserProfileId(ConfiguracaoModel configuracao);
    }
}
