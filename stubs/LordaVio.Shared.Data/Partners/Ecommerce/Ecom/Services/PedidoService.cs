// Stand-in for the client of E-Com Plus' API (no E-Com Plus server here): the shop's orders, kept in PartnerStore, and the login.
using System;
using LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Ecom.Services
{
    public class PedidoService
    {
        public PedidoModels Listar(ConfiguracaoModels configuracao)
            => new PedidoModels { Result = EcomApi.Listar<ResultPedidoModels>(configuracao, "orders") };

        /// <summary>Logs in to the store: a fresh access token for a known store, none for an unknown one.</summary>
        public AutenticacaoModels Autenticacao(ConfiguracaoModels configuracao)
            => new AutenticacaoModels { AccessToken = EcomApi.Conhecida(configuracao) ? Guid.NewGuid().ToString("N") : null };
    }
}
