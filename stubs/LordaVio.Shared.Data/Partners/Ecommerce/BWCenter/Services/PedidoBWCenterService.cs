// Stand-in for the client of BWCenter's API (no BWCenter server here): the shop's orders and their statuses, kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Services
{
    public class PedidoBWCenterService
    {
        private const string Pedidos = "orders";

        public PedidoBWCenterModels Listar(FiltroModels filtro)
            => BWCenterApi.Responder(filtro, new PedidoBWCenterModels
            {
                Registros = BWCenterApi.Pagina(filtro, BWCenterApi.Listar<RegistroPedidoBWCenterModels>(filtro, Pedidos))
            });

        /// <summary>The order statuses in use in the shop (one of each).</summary>
        public StatusBWCenterModels StatusListarTodos(FiltroModels filtro)
            => BWCenterApi.Responder(filtro, new StatusBWCenterModels
            {
                Registros = BWCenterApi.Listar<RegistroPedidoBWCenterModels>(filtro, Pedidos)
                    .Where(p => p.Status != null)
                    .GroupBy(p => p.Status.Descricao)
                    .Select(g => g.First().Status)
                    .ToList()
            });
    }
}
