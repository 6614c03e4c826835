/*
 * Daily e-mail report counters: the total sent, counts for the welcome, birthday, redemption,
 * referral and balance categories, and new stores.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class DisparoTemporarioReportDiarioEmailsViewModel
    {
        public long Enviados { get; set; }
        public long BemVindo { get; set; }
        public long Aniversario { get; set; }
        public long Resgate { get; set; }
        public long Indicacao { get; set; }
        public long Saldo { get; set; }
        public long NovasLojas { get; set; }
    }
}
