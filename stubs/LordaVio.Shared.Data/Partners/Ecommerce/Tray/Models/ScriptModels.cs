// Stand-in for the client of Tray's API (no Tray server here): an external script put on the shop's pages.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models
{
    public class AddScriptModels
    {
        public ExternalScriptScriptModels ExternalScript { get; set; }
    }

    public class ExternalScriptScriptModels
    {
        public string source { get; set; }
    }
}
