// Stand-in for the client of Irroba's API (no Irroba server here): the shop's coupons, kept in PartnerStore.
using LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Services
{
    public class CouponService
    {
        /// <summary>Keeps the coupon with a new id and gives it back.</summary>
        public CouponResponseModels Adicionar(CouponModels cupom, string token)
            => new CouponResponseModels
            {
                Data = IrrobaApi.Adicionar(token, "coupons", new DataCouponResponseModels
                {
                    CouponId = PartnerStore.NextId().ToString(),
                    Name = cupom.Name,
                    Code = cupom.Code,
                    Type = cupom.Type,
                    Discount = cupom.Discount,
                    FreeShipping = cupom.FreeShipping,
                    DateStart = cupom.DateStart,
                    DateEnd = cupom.DateEnd,
                    UsesTotal = cupom.UsesTotal,
                    UsesCustomer = cupom.UsesCustomer,
                    Status = cupom.Status
                })
            };
    }
}
