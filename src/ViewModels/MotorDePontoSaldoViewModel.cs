/*
 * Four independent decimal balances, all zero by default; none is computed from the others here.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoSaldoViewModel
    {
        public decimal Saldo { get; set; }

        public decimal SaldoAprovado { get; set; }

        public decimal SaldoPreAprovado { get; set; }

        public decimal SaldoADebitar { get; set; }
    }
}
