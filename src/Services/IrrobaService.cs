/*
 * Facade over the Irroba e-commerce client services that forwards each call to the coupon, client,
 * order or product service, passing arguments through unchanged except for the order date range.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Services
{
    public class IrrobaService : IIrrobaService
    {
        private readonly CouponService _couponService;
        private readonly ClientService _clientService;
        private readonly OrderService _orderService;
        private readonly ProductService _productService;

        public IrrobaService(
            CouponService couponService,
            ClientService clientService,
            OrderService orderService,
            ProductService productService)
        {
            _couponService = couponService;
            _clientService = clientService;
            _orderService = orderService;
            _productService = productService;
        }

        public bool ValidarApi(string username, string password)
        {
            return _clientService.ValidarApi(username, password);
        }

        /// <summary>
        /// Authentication goes through the order service, while ValidarApi above goes through the
        /// client service.
        /// </summary>
        public DataAuthModels Auth(string username, string password)
        {
            return _orderService.Auth(username, password);
        }

        public ClientModels ListarClientes(string token, long page)
        {
            return _clientService.Listar(token, page);
        }

        public OrderModels ListarPedidos(string token, DateTime initialDate, long page)
        {
            // The date range ends at the server's local DateTime.Now at call time, so a request
            // covers initialDate up to now, one page at a time.
            return _orderService.ListarPorData(token, initialDate, DateTime.Now, page);
        }

        public OrderObjModels ObterPedido(string token, string pedidoId)
        {
            return _orderService.ObterPorId(token, pedidoId);
        }

        public CouponResponseModels AdicionarCupom(CouponModels cupom, string token)
        {
            return _couponService.Adicionar(cupom, token);
        }

        public CouponResponseModels ObterProdutoPorId(CouponModels cupom, string token)
        {
            return _couponService.Adicionar(cupom, token);
        }

        public ProductObjModels ObterProdutoPorId(string id, string token)
        {
            // The argument order is swapped when forwarding: the product service takes the token
            // first, then the id.
            return _productService.ObterPorId(token, id);
        }
    }
}
