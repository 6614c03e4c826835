// Stand-in for the client of Vnda's API (no Vnda server here): the shop's customers, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services
{
    public class ClienteService
    {
        /// <summary>One page of the customers, only the one with that e-mail when given.</summary>
        public IList<ClienteModels> Listar(string token, string dominio, int pagina, string email)
        {
            var clientes = VndaApi.Listar<ClienteModels>(token, dominio, "customers")
                .Where(c => string.IsNullOrEmpty(email) || c.Email == email);

            return PartnerStore.Page(clientes, pagina, VndaApi.TamanhoPagina);
        }
    }
}
