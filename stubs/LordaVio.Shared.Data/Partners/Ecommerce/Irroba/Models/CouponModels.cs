// Stand-in for the client of Irroba's API (no Irroba server here): a coupon sent to the shop, and the answer with its id.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Irroba.Models
{
    public class CouponModels
    {
        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>F (fixed value) or P (percentage).</summary>
        public string Type { get; set; }

        public decimal Discount { get; set; }

        public int FreeShipping { get; set; }

        /// <summary>yyyy-MM-dd</summary>
        public string DateStart { get; set; }

        /// <summary>yyyy-MM-dd</summary>
        public string DateEnd { get; set; }

        public int UsesTotal { get; set; }

        public int UsesCustomer { get; set; }

        public int Status { get; set; }
    }

    public class CouponResponseModels
    {
        public DataCouponResponseModels Data { get; set; }
    }

    /// <summary>The coupon as the shop keeps it: what was sent, with the id the shop gave it.</summary>
    public class DataCouponResponseModels : CouponModels
    {
        public string CouponId { get; set; }
    }
}
