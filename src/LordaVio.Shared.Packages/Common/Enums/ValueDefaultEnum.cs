namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Coupon value kinds as the shop's referral setting stores them (an int: 0 = absolute value).</summary>
    public static class ValueDefaultEnum
    {
        public const int Absolute = (int)SettingsEnum.TipoCupom.Price;
    }
}
