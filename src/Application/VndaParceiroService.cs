/*
 * Creates discount coupons and lists customers and orders on an e-commerce partner API through
 * five injected partner services, each call taking the store's token and domain. Every coupon
 * method follows the same three steps. It creates a promotion valid for five years from
 * Util.DataHoraBrasilia, attaches one discount rule to that promotion's Id, and then creates a
 * coupon with the given code, returning the first coupon from the response or null if there is
 * none. The variants differ only in the rule's amount, unit and target. Errors are rethrown
 * through ToException, using the inherited localizers for a PostgresException.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Models;
using LordaVio.Shared.Data.Partners.Ecommerce.Vnda.Services;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class VndaParceiroService : BaseService, IVndaParceiroService
	{
		private readonly ClienteService _clienteService;
		private readonly PedidoService _pedidoService;
		private readonly PromocaoService _promocaoService;
		private readonly RegraService _regraService;
		private readonly CupomService _cupomService;

		public VndaParceiroService(
			ClienteService clienteService,
			PedidoService pedidoService,
			PromocaoService promocaoService,
			RegraService regraService,
			CupomService cupomService
		) {
			_clienteService = clienteService;
			_pedidoService = pedidoService;
			_promocaoService = promocaoService;
			_regraService = regraService;
			_cupomService = cupomService;
		}

		public CupomModels AdicionarCupomFrete(string token, string dominio, string codigo, string nome)
		{
			try
			{
				// The promotion is named after the coupon code and described by nome. Its Id feeds
				// both later calls, so it must be created first.
				var promocao = _promocaoService.Adicionar(token, dominio, new PromocaoAddModels()
				{
					Description = nome,
					StartAt = Util.DataHoraBrasilia,
					EndAt = Util.DataHoraBrasilia.AddYears(5),
					Name = codigo,
				});

				// Amount 100 with "%" and ApplyTo "shipping" requests a full discount on shipping.
				_regraService.Adicionar(token, dominio, promocao.Id, new RegraModels()
				{
					Amount = 100,
					AmountType = "%",
					ApplyTo = "shipping"
				});

				// The three calls are not undone together: if the rule or coupon call throws, the
				// promotion created above stays created.
				return _cupomService.Adicionar(token, dominio, promocao.Id, new CupomAddModels() { Code = codigo }).FirstOrDefault();
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public CupomModels AdicionarCupomFixo(string token, string dominio, string codigo, decimal valor, string nome)
		{
			try
			{
				var promocao = _promocaoService.Adicionar(token, dominio, new PromocaoAddModels()
				{
					Description = nome,
					StartAt = Util.DataHoraBrasilia,
					EndAt = Util.DataHoraBrasilia.AddYears(5),
					Name = codigo,
				});

				// Here valor is a fixed amount tagged "R$"; for example, valor 20 gives a rule of
				// 20 "R$" rather than a percentage.
				_regraService.Adicionar(token, dominio, promocao.Id, new RegraModels()
				{
					Amount = valor,
					AmountType = "R$",
				});

				return _cupomService.Adicionar(token, dominio, promocao.Id, new CupomAddModels() { Code = codigo }).FirstOrDefault();
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public CupomModels AdicionarCupomPorcentagem(string token, string dominio, string codigo, decimal valor, string nome)
		{
			try
			{
				var promocao = _promocaoService.Adicionar(token, dominio, new PromocaoAddModels()
				{
					Description = nome,
					StartAt = Util.DataHoraBrasilia,
					EndAt = Util.DataHoraBrasilia.AddYears(5),
					Name = codigo,
				});

				// Same shape as the fixed coupon but with "%", so valor 15 requests 15 percent.
				// Nothing here checks that the value lies between 0 and 100.
				_regraService.Adicionar(token, dominio, promocao.Id, new RegraModels()
				{
					Amount = valor,
					AmountType = "%",
				});

				return _cupomService.Adicionar(token, dominio, promocao.Id, new CupomAddModels() { Code = codigo }).FirstOrDefault();
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public CupomModels AdicionarCupomProduto(string token, string dominio, string codigo, string nome, string produtoId)
		{
			try
			{
				var promocao = _promocaoService.Adicionar(token, dominio, new PromocaoAddModels()
				{
					Description = nome,
					StartAt = Util.DataHoraBrasilia,
					EndAt = Util.DataHoraBrasilia.AddYears(5),
					Name = codigo,
				});

				// 100 "%" combined with ProductId limits the full discount to the given product.
				_regraService.Adicionar(token, dominio, promocao.Id, new RegraModels()
				{
					Amount = 100,
					AmountType = "%",
					ProductId = produtoId
				});

				return _cupomService.Adicionar(token, dominio, promocao.Id, new CupomAddModels() { Code = codigo}).FirstOrDefault();
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		/// <summary>
		/// pagina defaults to 1 and email to null, and both go straight to the customer service.
		/// </summary>
		public IList<ClienteModels> ListarClientes(string token, string dominio, int pagina = 1, string email = null) {
			try
			{
				return _clienteService.Listar(token, dominio, pagina, email);
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public IList<PedidoModels> ListarPedidos(string token, string dominio, string status, DateTime dataPesquisa, int pagina = 1)
		{
			try
			{
				// The service takes pagina before dataPesquisa, the reverse of this method's
				// parameter order.
				return _pedidoService.Listar(token, dominio, status, pagina, dataPesquisa);
			}
			catch (PostgresException Ex)
			{
				throw Ex.ToException(_localizers);
			}
			catch (Exception Ex)
			{
				throw Ex.ToException();
			}
		}

		public bool ValidarApi(string token, string dominio)
		{
			// Returns true only if the first page, with no e-mail filter, holds a customer, so a
			// store with no customers gives false. There is no try/catch, so a failing call throws
			// instead of returning false.
			return _clienteService.Listar(token, dominio, 1, null).Any();
		}
	}
}
