// Stand-in for the client of WBuy's API (no WBuy server here): the coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WBuy.Services
{
    public class CupomService
    {
        private const string Cupons = "coupons";

        public CupomModels CupomListarTodos(string username, string password, int of, int to)
            => new CupomModels { Data = WBuyApi.Pagina(WBuyApi.Listar<DatumCupomModels>(username, password, Cupons), of, to) };

        /// <summary>Creates the coupon: code 200 with the coupon, or 401 (and no coupon) for unknown credentials.</summary>
        public CupomResultModels CupomCreate(string username, string password, CupomSendModels data)
        {
            if (!WBuyApi.Conhecida(username, password))
                return new CupomResultModels { ResponseCode = 401 };

            var cupom = WBuyApi.Adicionar(username, password, Cupons, new DatumCupomModels
            {
                Id = PartnerStore.NextId().ToString(),
                Cupom = data.cupom,
                Tipo = data.tipo,
                Valor = data.valor,
                Vencimento = data.vencimento
            });
            return new CupomResultModels { ResponseCode = 200, Data = cupom };
        }
    }
}
