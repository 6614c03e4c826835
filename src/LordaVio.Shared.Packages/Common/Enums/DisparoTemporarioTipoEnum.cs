using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Packages.Common.Enums
{
    /// <summary>Kind of a queued e-mail (DisparoTemporario.Tipo): the number of its e-mail template kind.</summary>
    public enum DisparoTemporarioTipoEnum
    {
        Resgate = (int)TipoEmail.Resgate
    }
}
