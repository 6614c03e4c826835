using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services;
using LordaVio.Shared.Domain.Interfaces.Services;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.Services
{
    public class BetalabsService : IBetalabsService
    {
        private readonly PedidoBetalabsService _pedidoBetalabsService;
        private readonly CupomBetalabsService _cupomBetalabsService;
        private readonly ClienteBetalabsService _clienteBetalabsService;

        public BetalabsService(
         PedidoBetalabsService pedidoBetalabsService,
         CupomBetalabsService cupomBetalabsService,
         ClienteBetalabsService clienteBetalabsService
            )
        {
            _pedidoBetalabsService = pedidoBetalabsService;
            _cupomBetalabsService = cupomBetalabsService;
            _clienteBetalabsService = clienteBetalabsService;
        }

        public PedidoBetalabsModels ListarPedido(string subdominio, string token, long offset)
        {
            return _pedidoBetalabsService.Listar(subdominio, token, offset);
        }

        public ClienteBetalabsModels ListarCliente(string subdominio, string token, long offset)
        {
            return _clienteBetalabsService.Listar(subdominio, token, offset);
        }

        public CupomBetalabsModels ListarCupom(string subdominio, string token, long offset)
        {
            return _cupomBetalabsService.Listar(subdominio, token, offset);
        }

        public CupomBetalabsModels ObterCupom(string subdominio, string token, long offset)
        {
            return _cupomBetalabsService.Listar(subdominio, token, offset);
        }

        public ResultadoCupomModels AdicionarCupom(CupomAddBetalabsModels cupom, KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels> grupo, string subdominio, string token)
        {
            return _cupomBetalabsService.Adicionar(cupom, grupo, subdominio, token);
        }

        public bool ValidarApi(string subdominio, string token)
        {
            return _pedidoBetalabsService.ValidarAPI(subdominio, token);
        }
    }
}
