/*
 * Declares the Vhsys contract. The three listing calls take a date string, a token and a secret,
 * with limit defaulting to 250 and offset to 0. Two of them also take a status string.
 */
using LordaVio.Shared.Data.Partners.ERP.Vhsys.Models;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IVhsysService
    {
        PedidoModels ListarTodosPedidos(string date, string status, string token, string secret, int limit = 250, int offset = 0);

        ClienteModels ListarTodosClientes(string date, string token, string secret, int limit = 250, int offset = 0);

        VendaBalcaoModels VendaBalcao(string date, string status, string token, string secret, int limit = 250, int offset = 0);

        /// <summary>
        /// ValidApi takes only the token and secret pair.
        /// </summary>
        bool ValidApi(string token, string secret);
    }
}
