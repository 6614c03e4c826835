/*
 * Holds one report row about a redeemed coupon: customer contact data, prize, coupon value and
 * code, and usage, active and registration state.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RelatorioCupomResgatadoViewModel : BaseViewModel
    {
        public string Nome { get; set; }
        public string PrimeiroNome { get; set; }
        public string Celular { get; set; }
        public string Email { get; set; }
        public string Premio { get; set; }
        /// <summary>
        /// Decimal, so coupon amounts keep exact cents.
        /// </summary>
        public decimal ValorCupom { get; set; }
        public string Codigo { get; set; }
        public string Documento { get; set; }
        public bool Usado { get; set; }
        public DateTime DataCadastro { get; set; }
        public bool Ativo { get; set; }
    }
}
