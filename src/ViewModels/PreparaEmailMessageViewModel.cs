/*
 * Describes an e-mail to send: sender address and display name, store, recipient, recipient name
 * and subject, with the sender preset.
 */
using LordaVio.Shared.Packages.Common.Configurations;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PreparaEmailMessageViewModel
    {
        /// <summary>
        /// Presets the sender to a fixed display name and the address in
        /// Settings.SendGrid.EmailFromClientesFelizes; callers may still overwrite both through the
        /// setters.
        /// </summary>
        public PreparaEmailMessageViewModel()
        {
            TextFrom = "LordaVio No-reply";
            From = Settings.SendGrid.EmailFromClientesFelizes;
        }
        public string From { get; set; }
        public string TextFrom { get; set; }
        public string StoreName { get; set; }
        public string Email { get; set; }
        public string Nome { get; set; }
        public string Assunto { get; set; }
    }
}
