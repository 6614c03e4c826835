namespace LordaVio.Shared.Packages.Common.Helpers
{
    /// <summary>
    /// The coupon kinds of a shop's referral settings, compared with the int ConfiguracaoLojaIndicacaoPostgreSql.TipoCupom
    /// (0 = fixed value, otherwise percentage).
    /// </summary>
    public static class TipoCupom
    {
        public const int ValorFixo = 0;
    }
}
