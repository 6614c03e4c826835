/*
 * Creates Yampi coupons of four kinds and lists customers and orders through the Yampi services.
 * Each coupon method builds a CupomAddModels and hands it to CupomService.Criar with the
 * subdomain, token and secret key, returning its answer unchanged. The listing calls pass straight
 * through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Yampi.Services;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.Application
{
    public class YampiParceiroService : BaseService, IYampiParceiroService
    {
        private readonly PedidoService _pedidoService;
        private readonly ClienteService _clienteService;
        private readonly CupomService _cupomService; 

        public YampiParceiroService(PedidoService pedidoService, ClienteService clienteService, CupomService cupomService)
        {
            _pedidoService = pedidoService;
            _clienteService = clienteService;
            _cupomService = cupomService;
        }

        /// <summary>
        /// Free-shipping coupon: FreeShipment is set, with a value of zero under discount type "v".
        /// </summary>
        public CupomModels AdicionarCupomFrete(string subdominio, string token, string secretKey, string codigo)
        {
            var cupomAdd = new CupomAddModels
            {
                Code = codigo,
                FreeShipment = true,
                Value = decimal.Zero,
                DiscountType = "v"
            };

            return _cupomService.Criar(cupomAdd, subdominio, token, secretKey);
        }

        /// <summary>
        /// The fixed coupon sends valor with type "v"; the percentage coupon below sends it with
        /// "p".
        /// </summary>
        public CupomModels AdicionarCupomFixo(string subdominio, string token, string secretKey, string codigo, decimal valor)
        {
            var cupomAdd = new CupomAddModels
            {
                Code = codigo,
                Value = valor,
                DiscountType = "v"
            };

            return _cupomService.Criar(cupomAdd, subdominio, token, secretKey);
        }

        public CupomModels AdicionarCupomPorcentagem(string subdominio, string token, string secretKey, string codigo, decimal valor)
        {
            var cupomAdd = new CupomAddModels
            {
                Code = codigo,
                Value = valor,
                DiscountType = "p"
            };

            return _cupomService.Criar(cupomAdd, subdominio, token, secretKey);
        }

        /// <summary>
        /// Product coupon: a value of 100 with type "p", the same type AdicionarCupomPorcentagem
        /// uses, restricted through Include to the single given product id.
        /// </summary>
        public CupomModels AdicionarCupomProduto(string subdominio, string token, string secretKey, string codigo, string produtoId)
        {
            var cupomAdd = new CupomAddModels
            {
                Code = codigo,
                Value = 100m,
                DiscountType = "p",
                Restrictions = new RestrictionsCupomAddModels
                {
                    Include = new CludeCupomAddModels
                    {
                        ProductsIds = new List<string> {produtoId}
                    }
                }
            };

            return _cupomService.Criar(cupomAdd, subdominio, token, secretKey);
        }

        /// <summary>
        /// Page defaults to 1 and the search date to null when omitted.
        /// </summary>
        public ClienteModels ListarCliente(string subdominio, string token, string secretKey, int page = 1, DateTime? dataPesquisa = null)
        {
            return _clienteService.Listar(subdominio, token, secretKey, page, dataPesquisa);
        }

        public PedidoModels ListarPedidos(string subdominio, string token, string secretKey, DateTime dataPesquisa, int page = 1)
        {
            // The call passes page before date, the order Listar takes, which differs from this
            // method's own parameter order.
            return _pedidoService.Listar(subdominio, token, secretKey, page, dataPesquisa);
        }

        public bool ValidarApi(string subdominio, string token, string secretKey)
        {
            // Listar is called with only the credentials. The result is true when the returned
            // Data has any item, so an account without customers reads as false.
            var clientes = _clienteService.Listar(subdominio, token,secretKey);
            return clientes.Data.Any();
        }

    }
}
