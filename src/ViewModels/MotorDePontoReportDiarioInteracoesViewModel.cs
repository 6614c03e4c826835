/*
 * Carries a daily breakdown as thirteen pairs of properties, from BemVindo through Outros. Each
 * pair is an int plus a decimal partner with the same name and the suffix Pontos. The class has no
 * constructor, base type or logic, so every value starts at zero and nothing keeps a pair
 * consistent.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoReportDiarioInteracoesViewModel
    {
        public int BemVindo { get; set; }
        public decimal BemVindoPontos { get; set; }
        public int Aniversario { get; set; }
        public decimal AniversarioPontos { get; set; }
        public int PedidoCompra { get; set; }
        public decimal PedidoCompraPontos { get; set; }
        public int PesquisaNps { get; set; }
        public decimal PesquisaNpsPontos { get; set; }
        public int Indicacao { get; set; }
        public decimal IndicacaoPontos { get; set; }
        public int Foto { get; set; }
        public decimal FotoPontos { get; set; }
        public int Depoimento { get; set; }
        public decimal DepoimentoPontos { get; set; }
        public int AcheOCupom { get; set; }
        public decimal AcheOCupomPontos { get; set; }
        /// <summary>
        /// Nothing here makes Resgate equal ResgateAprovado plus ResgatePendente; any relation
        /// between these pairs exists only if the code that fills them creates it.
        /// </summary>
        public int Resgate { get; set; }
        public decimal ResgatePontos { get; set; }
        public int ResgateAprovado { get; set; }
        public decimal ResgateAprovadoPontos { get; set; }
        public int ResgatePendente { get; set; }
        public decimal ResgatePendentePontos { get; set; }
        public int Estorno { get; set; }
        public decimal EstornoPontos { get; set; }
        public int Outros { get; set; }
        public decimal OutrosPontos { get; set; }
    }
}
