/*
 * Calls to an e-commerce partner store, each given a lojaId and token. Four coupon-creation
 * variants differ only in their last arguments and all return CupomRetonoModels, order and client
 * searches are paged, and ValidarApi reports the credentials' outcome as a bool.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models;
using System;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface ISimplo7ParceiroService : IBaseAppService
    {
        CupomRetonoModels AdicionarCupomFrete(string lojaId, string token, string codigoCupom, string nome);

        CupomRetonoModels AdicionarCupomFixo(string lojaId, string token, string codigoCupom, string nome, decimal valorCupom);

        CupomRetonoModels AdicionarCupomPorcentagem(string lojaId, string token, string codigoCupom, string nome, decimal valor);

        CupomRetonoModels AdicionarCupomProduto(string lojaId, string token, string codigoCupom, string nome, string codigoProduto);

        /// <summary>
        /// Paged by pagina, and every order search must also pass a status and a dataPesquisa.
        /// </summary>
        PedidoModels BuscarPedidos(string lojaId, string token, int pagina, string status, DateTime dataPesquisa);

        ClienteModels BuscarClientes(string lojaId, string token, int pagina);

        bool ValidarApi(string lojaId, string token);
    }
}
