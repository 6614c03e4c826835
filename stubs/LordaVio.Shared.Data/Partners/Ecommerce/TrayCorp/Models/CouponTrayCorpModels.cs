// Stand-in for the client of TrayCorp's API (no TrayCorp server here): a cashback the domain credits to a customer's account.
using System;

namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models
{
    public class CouponTrayCorpAddViewModels
    {
        public Guid StoreId { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public decimal CouponValue { get; set; }

        public string Email { get; set; }

        public string Document { get; set; }
    }

    public class CouponTrayCorpAddResultViewModels
    {
        public string Code { get; set; }
    }

    public class FilterTrayCorpViewModels
    {
        public Guid StoreId { get; set; }

        public string Email { get; set; }
    }
}
