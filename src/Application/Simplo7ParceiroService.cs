/*
 * Creates Simplo7 store coupons of four kinds and passes order and customer searches through to
 * the Simplo7 services. Each coupon method fills a CupomAdicionarModels payload under Wscupom and
 * sends it with the store id and token through CupomService. It then blocks on the asynchronous
 * result and returns the created coupon's Wscupom. ValidarApi treats the store credentials as
 * working when the first customer page has any entry.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Services;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class Simplo7ParceiroService : BaseService, ISimplo7ParceiroService
    {
        private readonly CupomService _cupomService;
        private readonly ProdutoService _produtoService;
        private readonly PedidoService _pedidoService;
        private readonly ClienteService _clienteService;

        public Simplo7ParceiroService(CupomService cupomService, ProdutoService produtoService, PedidoService pedidoService, ClienteService clienteService)
        {
            _cupomService = cupomService;
            _produtoService = produtoService;
            _pedidoService = pedidoService;
            _clienteService = clienteService;
        }

        /// <summary>
        /// Free-shipping coupon: FreteGratis is set, with type "percentual" and no percentage
        /// value.
        /// </summary>
        public CupomRetonoModels AdicionarCupomFrete(string lojaId, string token, string codigoCupom, string nome)
        {
            try
            {
                var cupomAdicionar = new CupomAdicionarModels
                {
                    Wscupom = new CupomAdicionarDataModels
                    {
                        Codigo = codigoCupom,
                        Nome = nome,
                        FreteGratis = true,
                        TipoCupom = "0",
                        Tipo = "percentual",
                    }
                };

                // .Result blocks until the store answers. Failures then arrive wrapped in
                // AggregateException, and the catch re-raises that exception's message as a plain
                // Exception.
                var result = _cupomService.Adicionar(cupomAdicionar, lojaId, token).Result;
                return result.Wscupom;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Fixed-amount coupon: type "valor" with valorCupom as the discount, and TipoCupom left
        /// unset.
        /// </summary>
        public CupomRetonoModels AdicionarCupomFixo(string lojaId, string token, string codigoCupom, string nome, decimal valorCupom)
        {
            try
            {
                var cupomAdicionar = new CupomAdicionarModels
                {
                    Wscupom = new CupomAdicionarDataModels
                    {
                        Codigo = codigoCupom,
                        Nome = nome,
                        Tipo = "valor",
                        Valor = valorCupom,
                    }
                };

                var result = _cupomService.Adicionar(cupomAdicionar, lojaId, token).Result;
                return result.Wscupom;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Percentage coupon: same type codes as the free-shipping coupon, but FreteGratis is false
        /// and the percentage comes from valor.
        /// </summary>
        public CupomRetonoModels AdicionarCupomPorcentagem(string lojaId, string token, string codigoCupom, string nome, decimal valor)
        {
            try
            {
                var cupomAdicionar = new CupomAdicionarModels
                {
                    Wscupom = new CupomAdicionarDataModels
                    {
                        Codigo = codigoCupom,
                        Nome = nome,
                        FreteGratis = false,
                        TipoCupom = "0",
                        Tipo = "percentual",
                        Percentual = valor
                    }
                };
                var result = _cupomService.Adicionar(cupomAdicionar, lojaId, token).Result;
                return result.Wscupom;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Product coupon: its value equals the product's price as read from the store before the
        /// coupon is created.
        /// </summary>
        public CupomRetonoModels AdicionarCupomProduto(string lojaId, string token, string codigoCupom, string nome, string codigoProduto)
        {
            try
            {
                // Only the first ProdutoEstoque entry returned for the product id is used; with
                // none, the call fails with "Produto não encontrado".
                var produto = _produtoService.ProdutoPorId(lojaId, token, codigoProduto).Resultado
                    .ProdutoEstoque.FirstOrDefault();

                if (produto == null)
                {
                    throw new Exception("Produto não encontrado");
                }

                // A positive promotional price wins over the sale price. A promo of 0 with a sale
                // price of 89.90 gives 89.90, while a promo of 79.90 gives 79.90.
                var valorCupom = produto.ValorPromocao > 0 ? produto.ValorPromocao : produto.ValorVenda;

                // The payload pairs TipoCupom "2" and type "valor" with the product id and that
                // price.
                var cupomAdicionar = new CupomAdicionarModels
                {
                    Wscupom = new CupomAdicionarDataModels
                    {
                        Codigo = codigoCupom,
                        Nome = nome,
                        TipoCupom = "2",
                        Tipo = "valor",
                        ProdutoId = codigoProduto,
                        Valor = valorCupom
                    }
                };

                var result = _cupomService.Adicionar(cupomAdicionar, lojaId, token).Result;
                return result.Wscupom;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes straight through to PedidoService for one page, filtered by status and search
        /// date.
        /// </summary>
        public PedidoModels BuscarPedidos(string lojaId, string token, int pagina, string status, DateTime dataPesquisa)
        {
            return _pedidoService.BuscarPedidos(lojaId, token, pagina, status, dataPesquisa);
        }

        /// <summary>
        /// Passes straight through to ClienteService for the requested customer page.
        /// </summary>
        public ClienteModels BuscarClientes(string lojaId, string token, int pagina)
        {
            return _clienteService.BuscarClientes(lojaId, token, pagina);
        }

        /// <summary>
        /// Fetches page 1 of customers and returns true only when it has at least one entry, so a
        /// store with no customers also reads as false.
        /// </summary>
        public bool ValidarApi(string lojaId, string token)
        {
            var clientes = _clienteService.BuscarClientes(lojaId, token, 1);
            return clientes.Resultado.Any();
        }
    }
}
