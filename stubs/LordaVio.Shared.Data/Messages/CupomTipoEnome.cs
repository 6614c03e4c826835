// The coupon types as the partner messages carry them (0 = fixed value).
namespace LordaVio.Shared.Data.Messages
{
    public enum CupomTipoEnome
    {
        ValorFixo = 0
    }
}
