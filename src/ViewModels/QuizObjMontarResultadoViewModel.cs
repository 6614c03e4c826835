/*
 * Holds one quiz result row: a long Nota and text for name, answer, store answer and date, with
 * the date kept as a string.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class QuizObjMontarResultadoViewModel
    {
        public long Nota { get; set; }
        public string Nome { get; set; }
        public string Resposta { get; set; }
        public string RespostaLoja { get; set; }
        public string Data { get; set; }
    }
}
