namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Kind of a prize coupon in the coupon log (PremioCupomLog.Tipo).</summary>
    public enum PremioCategoriaEnum
    {
        Desconto = 1,
        Valor = 2,
        FreteGratis = 3
    }
}
