// Stand-in for the client of BWCenter's API (no BWCenter server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.BWCenter.Services
{
    public class CupomBWCenterService
    {
        private const string Cupons = "coupons";

        public CupomBWCenterModels ListarTodos(FiltroModels filtro)
            => BWCenterApi.Responder(filtro, new CupomBWCenterModels { Registros = BWCenterApi.Listar<CupomAddBWCenterModels>(filtro, Cupons) });

        /// <summary>Keeps the coupon when the shop is known; otherwise the answer carries the API's error.</summary>
        public CupomBWCenterModels Adicionar(FiltroModels filtro, CupomAddBWCenterModels cupom)
        {
            var retorno = BWCenterApi.Responder(filtro, new CupomBWCenterModels());
            if (retorno.Erros.Count == 0)
                retorno.Registros.Add(BWCenterApi.Adicionar(filtro, Cupons, cupom));

            return retorno;
        }
    }
}
