/*
 * Partner contract where Auth and ValidarApi take a username and password, while the listing,
 * fetch and coupon calls take a token string instead.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IIrrobaService
    {
        DataAuthModels Auth(string username, string password);
        bool ValidarApi(string username, string password);
        ClientModels ListarClientes(string token, long page);
        /// <summary>
        /// Order listing starts from an initial DateTime and pages by a long page number.
        /// </summary>
        OrderModels ListarPedidos(string token, System.DateTime initialDate, long page);
        OrderObjModels ObterPedido(string token, string pedidoId);
        CouponResponseModels AdicionarCupom(CouponModels cupom, string token);
        ProductObjModels ObterProdutoPorId(string id, string token);
    }
}
