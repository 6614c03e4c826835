/*
 * Partner contract in which every call takes a FiltroModels filter: an API check, lists of
 * clients, orders and statuses, and a coupon add optionally tied to a product code.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IBWCenterService
    {
        bool ValidarApi(FiltroModels filtro);
        CupomAddBWCenterModels AdicionarCupom(FiltroModels filtro, string codigoProduto = null);
        ClienteBWCenterModels ListarClientes(FiltroModels filtro);
        PedidoBWCenterModels ListarPedidos(FiltroModels filtro);
        StatusBWCenterModels ListarStatus(FiltroModels filtro);
    }
}
