/*
 * Daily e-mail report counts of opened and cancelled items.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class LogClickEmailReportDiarioEmailsViewModel
    {
        public long Abertos { get; set; }
        public long Cancelados { get; set; }
    }
}
