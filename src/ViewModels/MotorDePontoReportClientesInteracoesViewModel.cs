/*
 * One report row on customer interactions and purchases in the points engine. Dates are
 * pre-formatted strings, so the row's producer decides their format. The gaps between the last two
 * interactions and between the last two purchases are whole-day ints, and the purchase total is a
 * long.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoReportClientesInteracoesViewModel
    {
        public string Nome { get; set; }

        public string Documento { get; set; }

        public string DataNascimento { get; set; }

        public string Email { get; set; }

        public string Telefone { get; set; }

        public string Celular { get; set; }

        public string Uf { get; set; }

        public string Cidade { get; set; }

        public string DataUltimaInteracao { get; set; }

        public int DiasEntreUltimaPenultimaInteracao { get; set; }

        public string AcaoComMaisInteracao { get; set; }

        public string DataUltimoResgate { get; set; }

        public string DataUltimaCompra { get; set; }

        public int DiasEntreUltimaPenultimaCompra { get; set; }

        public long TotalCompras { get; set; }
    }
}
