/*
 * Holds a recipient name and e-mail, an HTML body and a subject.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class ReportLogExceptionViewModel
    {
        public string Nome { get; set; }
        public string Email { get; set; }
        public string html { get; set; }
        public string Assunto { get; set; }
    }
}
