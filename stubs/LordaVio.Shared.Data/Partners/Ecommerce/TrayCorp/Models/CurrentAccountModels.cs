// Stand-in for the client of TrayCorp's API (no TrayCorp server here): a customer's current account (conta corrente).
namespace LordaVio.Shared.Data.Partners.Ecommerce.TrayCorp.Models
{
    public class CurrentAccountAddModels
    {
        public decimal valor { get; set; }

        public string observacao { get; set; }

        public bool visivelParaCliente { get; set; }

        /// <summary>"Credito" (the default) or "Debito".</summary>
        public string tipoLancamento { get; set; }
    }

    public class CurrentAccountResultModels
    {
        /// <summary>The balance: credits less debits.</summary>
        public decimal Value { get; set; }
    }
}
