// Stand-in for the client of Tray's API (no Tray server here): an external script as the shop keeps it in PartnerStore.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Tray.Entities
{
    public class ExternalScript
    {
        public string Id { get; set; }

        public string Source { get; set; }
    }
}
