/*
 * Row of an active-stores listing. Every field is held as a string, including the customer total
 * and registration: app, store, website, e-mail, CNPJ and API token.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojasAtivasLIViewModel
    {
        public string Aplicativo { get; set; }

        public string Loja { get; set; }

        public string Website { get; set; }

        public string Email { get; set; }

        public string Cnpj { get; set; }

        public string ApiToken { get; set; }

        public string TotalDeClientes { get; set; }

        public string Cadastro { get; set; }
    }
}
