// Stand-in for the client of Simplo7's API (no Simplo7 server here): a page of the shop's customers.
using System.Collections.Generic;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Simplo7.Models
{
    public class ClienteModels
    {
        public List<ResultClienteModels> Resultado { get; set; }
    }

    public class ResultClienteModels
    {
        public ClientesResultClienteModels Clientes { get; set; }
    }

    public class ClientesResultClienteModels
    {
        public string Id { get; set; }

        public string RazaoSocial { get; set; }

        public string Cpfcnpj { get; set; }

        public string Email { get; set; }

        public string Celular { get; set; }

        public string DataNascimento { get; set; }
    }
}
