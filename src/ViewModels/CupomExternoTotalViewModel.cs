/*
 * Totals for an external coupon: the quantity available, the coupon value and a text type.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class CupomExternoTotalViewModel : BaseViewModel
    {
        public decimal AvailableQuantity { get; set; }

        public decimal CouponValue { get; set; }

        public string Type { get; set; }
    }
}
