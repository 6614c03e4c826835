using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Packages.Common.Configurations
{
    /// <summary>The settings' entry points as the older member services name them.</summary>
    public static class MSSettings
    {
        public static string GetEnvironmentVariable(string nome) => RManager.GetEnvironmentVariable(nome);

        public static string CampoObrigatorioNaoInformado(string campo) => Settings.CampoObrigatorioNaoInformado(campo);
    }
}
