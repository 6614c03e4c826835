/*
 * Adapter for the Bis2Bis e-commerce partner: each call wraps the URL, username and API key in a
 * TokenModel and passes it to the injected ClienteService, returning its customer total or API
 * check result.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Bis2Bis.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Bis2Bis.Services;
using LordaVio.Shared.Domain.Interfaces.Application;

namespace LordaVio.Shared.Domain.Application
{
	public class Bis2BisService : IBis2BisService
	{
		private readonly ClienteService _clienteService;

		public Bis2BisService(ClienteService clienteService)
		{
			_clienteService = clienteService;
		}

		public long ListarTotalClientes(string url, string username, string apiKey)
		{
			return _clienteService.TotalCustomer(new TokenModel(url, username, apiKey));
		}

		public bool ValidApi(string url, string username, string apiKey, int limit = 20, int offset = 0)
		{
			return _clienteService.ValidApi(new TokenModel(url, username, apiKey));
		}
	}
}
