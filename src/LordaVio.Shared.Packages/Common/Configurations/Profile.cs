namespace LordaVio.Shared.Packages.Common.Configurations
{
    /// <summary>
    /// Profiles of the people who sign in besides shops and members (the role claim is the number):
    /// numbered after SettingsEnum.Perfil (1 to 9) so that a role never means two profiles.
    /// </summary>
    public enum Profile
    {
        Atendente = 10
    }
}
