/*
 * Holds one domain string and nothing else.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class WhitelistViewModel
    {
        public string Domain { get; set; }
    }
}
