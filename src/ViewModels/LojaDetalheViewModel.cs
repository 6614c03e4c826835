/*
 * Holds a store's text settings in pairs, one plain and one with a Usa suffix, for regulations,
 * help, phone contact and contact email. Lgpd is paired with GdprUsa, and TimeClientInactive is a
 * long whose unit is not fixed here.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaDetalheViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Regulations { get;  set; }
        public string RegulationsUsa { get;  set; }
        public string Help { get;  set; }
        public string HelpUsa { get;  set; }
        public string Lgpd { get; set; }
        public string GdprUsa { get;  set; }
        public string CustomerPhoneContact { get; set; }
        public string CustomerPhoneContactUsa { get; set; }
        public string ContactEmailClient { get; set; }
        public string ContactEmailClientUsa { get; set; }
        public long TimeClientInactive { get; set; }
    }
}
