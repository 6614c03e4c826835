using LordaVio.Shared.Data.Partners.ERP.Bling.Models;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    /// <summary>
    /// Every method takes the API key per call instead of holding it. PedidoListarTodosPorStatus
    /// takes only a start date, no end, and passes situacoes as a single string, unlike the
    /// date-range overload of PedidoListarTodos.
    /// </summary>
    public interface IBlingService
    {
        /// <summary>
        /// Validar a key da API do bling
        /// </summary>
        /// <param name="apikey"></param>
        /// <returns></returns>
        bool ValidApi(string apikey);

        /// <summary>
        /// Adicionar um pedido
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        RetornoModels Pedido(string apikey, PedidosModels obj);

        /// <summary>
        /// Colentar todos os Status da Loja
        /// </summary>
        /// <param name="apikey"></param>
        /// <returns></returns>
        AllStatusModels ListarStatus(string apikey);

        /// <summary>
        /// Coletar todos os pedidos
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        PedidoModels PedidoListarTodos(string apikey, int page);

        /// <summary>
        /// Coletar todos os pedidos com filtros de data
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="page"></param>
        /// <param name="inicio"></param>
        /// <param name="fim"></param>
        /// <returns></returns>
        PedidoModels PedidoListarTodos(string apikey, int page, DateTime inicio, DateTime fim);

        /// <summary>
        /// Coletar todos os pedidos com filtros de data e de situação
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="page"></param>
        /// <param name="inicio"></param>
        /// <param name="situacoes"></param>
        /// <returns></returns>
        PedidoModels PedidoListarTodosPorStatus(string apikey, int page, DateTime inicio, string situacoes);

        /// <summary>
        /// Coletar todos os Clientes
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        ClienteResultModels ClienteListarTodosClientes(string apikey, int page);

        /// <summary>
        /// Coletar um cliente por cpf/cnpj
        /// </summary>
        /// <param name="apikey"></param>
        /// <param name="cpfCnpj"></param>
        /// <returns></returns>
        ClienteResultModels ClienteListarPor(string apikey, string cpfCnpj);
    }
}
