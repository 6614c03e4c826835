/*
 * Holds plugin display settings as unvalidated strings: home text, colours, position and banners.
 * Regulation, privacy and help texts are paired with Usa-suffixed counterparts, with Lgpd matching
 * GdprUsa.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class PluginCustomizarViewModel 
    {
        public string TextoHome { get; set; }

        public string Background { get; set; }

        public string Color { get; set; }

        public string Posicao { get; set; }

        public string Banner { get; set; }

        public string BannerHome { get; set; }

        public string Regulamento { get; set; }

        public string RegulamentoUsa { get; set; }

        public string Lgpd { get; set; }

        public string GdprUsa { get; set; }

        public string Ajuda { get; set; }

        public string AjudaUsa { get; set; }
    }
}
