/*
 * Prepares a redemption and picks the service that will carry it out. TipoResgate loads the
 * requested award and fills and validates viewModel.Request. It then chooses one of the injected
 * redemption services by its Tipo string, based on the cashback flag or the award category, and
 * stores it on the view model for a later DebitoParceiro call. For cashback, ObterPremioCashback
 * first creates a hidden award worth the converted money value. The final balance is also kept in
 * the inherited Saldo.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoTipoResgate
{
    public class MotorDePontoTipoDeResgateService : BaseMotorDePontoService, IMotorDePontoTipoDeResgateService
    {
        private readonly IEnumerable<IMotorDePontoTipoResgateService> _motorDePontoTipoResgateServices;
        private readonly IPremioService _premioService;
        private readonly IMembroClienteService _membroClienteService;

        public MotorDePontoTipoDeResgateService(IEnumerable<IMotorDePontoTipoResgateService> motorDePontoTipoResgateServices, IPremioService premioService, IMembroClienteService membroClienteService)
        {
            _motorDePontoTipoResgateServices = motorDePontoTipoResgateServices;
            _premioService = premioService;
            _membroClienteService = membroClienteService;
        }

        public TipoResgateViewModel TipoResgate(TipoResgateViewModel viewModel)
        {
            // With no AwardId, a new random Guid is queried. Fields limits the columns loaded, and
            // ObterPremioCashback later reuses this same query object.
            var query = new PremioViewModel
            {
                Id = viewModel.MotorDePonto.AwardId ?? System.Guid.NewGuid(),
                StoreId = viewModel.MotorDePonto.StoreId,
                Fields = "premiocategoriaid, pontos, id, produtoexterno, ativo, sku, codigoproduto, valorcupom, nome, nomeusa"
            };
            viewModel.Premio = _premioService.ObterAtivoPor(query);
            // Outside cashback, the award must pass validation, and its points become the points
            // requested.
            if (!viewModel.MotorDePonto.Cashback)
            {
                MotorDePontoResgateValidation.ValidarPremio(viewModel.Premio);
                viewModel.MotorDePonto.Points = viewModel.Premio.Pontos;
            }

            viewModel.Request.PreencherParceiro(viewModel.MotorDePonto);
            viewModel.Request.ConverterViewModelParaEntidade(viewModel.MotorDePonto);
            viewModel.Request.PreencherListarPorDocumento(viewModel.Request);
            viewModel.Request.PreencherListarLocalVenda(viewModel.Request);
            viewModel.Request.PreencherListarParceiro(viewModel.Request);
            viewModel.Request.PreencherListarTipoMoeda(viewModel.Request);
            // The entry starts active, pending and Bronze-typed with a zero money value. Its
            // coupon code is generated from the document before any redemption type is chosen.
            viewModel.Request.ValorReais = decimal.Zero;
            viewModel.Request.Ativo = true;
            viewModel.Request.Status = Packages.Common.Enums.SettingsEnum.StatusPontuacao.Pendente;
            viewModel.Request.Tipo = Packages.Common.Enums.SettingsEnum.TipoPontucacao.Bronze;
            MotorDePontoResgateValidation.ValidarSaldo(viewModel.Saldo.SaldoDePontoAtual, viewModel.MotorDePonto.Language);
            viewModel.IsAddCouponLog = true;
            viewModel.Request.Aprovado = true;
            viewModel.Request.CodigoCupom = Util.GenerateCoupon(viewModel.Request.Documento);

            // Cashback takes precedence over every award category. The other branches are tested
            // in order, and the first match sets one Tipo flag and the service. If no category
            // matches, the service is left as it came in. FirstOrDefault yields null when no
            // service with that Tipo is registered.
            if (viewModel.MotorDePonto.Cashback)
            {
                viewModel.Tipo.IsCashback = true;
                viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("cashback"));
                MotorDePontoResgateValidation.ValidarPontos(viewModel.MotorDePonto.Points, viewModel.MotorDePonto.Language);
                // The money value comes from the rule's conversion percentage and the points. It
                // must then fall within the PontosMaisDinheiro minimum and maximum and within the
                // available money balance.
                viewModel.MotorDePonto.RealValue = CalcularValorEmDinheiro(viewModel.MotorDePonto.Rules.Regras.PorcentagemDeConversao, viewModel.MotorDePonto.Points);
                MotorDePontoResgateValidation.ValidarAprovacaoResgate(viewModel.MotorDePonto.Rules.Regras.PontosMaisDinheiro.ValorMinimo, viewModel.MotorDePonto.Rules.Regras.PontosMaisDinheiro.ValorMaximo, viewModel.MotorDePonto.RealValue);
                MotorDePontoResgateValidation.ValidarSaldo((decimal)viewModel.Saldo.TotalSaldoEmDinheiroDisponivel, viewModel.MotorDePonto.RealValue, viewModel.MotorDePonto.Language);
                viewModel = ObterPremioCashback(viewModel, query);
                // ObterPremioCashback has just set AwardId, so reading .Value is only done once
                // the award exists.
                viewModel.Request.PremioId = viewModel.MotorDePonto.AwardId.Value;
            }
            else if (Util.IsFixed(viewModel.Premio.PremioCategoriaId))
            {
                viewModel.Tipo.IsFixed = true;
                viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("cupom-fixo"));
            }
            else if (Util.IsDiscount(viewModel.Premio.PremioCategoriaId))
            {
                viewModel.Tipo.IsDiscount = true;
                viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("cupom-porcentagem"));
            }
            else if (Util.IsFreeShippingAward(viewModel.Premio.PremioCategoriaId))
            {
                viewModel.Tipo.IsShipping = true;
                viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("cupom-frete"));
            }
            else if (Util.IsProductAward(viewModel.Premio.PremioCategoriaId))
            {
                // && binds tighter than ||, so the award is manual when it is external, when the
                // integration asks for manual redemption, or when both Sku and CodigoProduto are
                // null. For example, Sku null with CodigoProduto set and both flags false takes
                // the produto path.
                if (viewModel.Premio.ProdutoExterno || viewModel.MotorDePonto.Intragration.ResgateManual || Util.IsNull(viewModel.Premio.Sku) && Util.IsNull(viewModel.Premio.CodigoProduto))
                {
                    // Manual products get no coupon log; every other path keeps the true value set
                    // earlier.
                    viewModel.IsAddCouponLog = false;
                    viewModel.Tipo.IsManualProduct = true;
                    viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("produto-manual"));
                }
                else
                {
                    viewModel.Tipo.IsProduct = true;
                    viewModel.MotorDePontoTipoResgateService = _motorDePontoTipoResgateServices.FirstOrDefault(x => x.Tipo.Equals("produto"));
                }
            }
            // These values are read after the branch, so on the cashback path they come from the
            // newly created award.
            viewModel.Request.ValorConvertidoEmReais = viewModel.Premio.ValorCupom;
            viewModel.Saldo.SaldoADebitar = viewModel.Premio.Pontos;
            viewModel.Request.SaldoAtual = viewModel.Saldo.SaldoDePontoAtual;
            // This second award check also covers the cashback path, which skipped the first one.
            MotorDePontoResgateValidation.ValidarPremio(viewModel.Premio);
            // A member already on the view model is kept. Otherwise the active member is looked up
            // by store and document; either way it is validated and its Email copied to the entry.
            viewModel.Membro = viewModel.Membro ?? _membroClienteService.ObterPor(new MembroClientePostgreSql { MembroPaiId = viewModel.MotorDePonto.StoreId, Documento = viewModel.MotorDePonto.Document, Ativo = true });
            MotorDePontoResgateValidation.ValidarMembroCliente(viewModel.Membro);
            viewModel.Request.Email = viewModel.Membro.Email;
            MotorDePontoPostgreSqlValidation.ValidarParaResgatar(viewModel.Request);
            MotorDePontoResgateValidation.ValidarSaldoDisponivelParaResgate(viewModel.Request, viewModel.Saldo, viewModel.MotorDePonto.Language);
            Saldo = viewModel.Saldo;
            return viewModel;
        }

        /// <summary>
        /// Creates an inactive, invisible award named CASHBACK that costs Points and is worth
        /// RealValue, then stores its id in AwardId. It points the caller's query at that id and
        /// reloads the award, and it repeats the creation until the reload returns an award with a
        /// non-default Id. Any exception is written to the console and rethrown, which ends the
        /// loop.
        /// </summary>
        private TipoResgateViewModel ObterPremioCashback(TipoResgateViewModel viewModel, PremioViewModel premio)
        {
            while (true)
            {
                try
                {
                    viewModel.MotorDePonto.AwardId = _premioService.AdicionarCashback(new PremioViewModel
                    {
                        CategoryAwardId = Util.AwardCashbackId(),
                        Point = viewModel.MotorDePonto.Points,
                        Percent = false,
                        Active = false,
                        Coupon = false,
                        ExternalProduct = false,
                        Highlighted = false,
                        Visible = false,
                        Name = "CASHBACK",
                        StoreId = viewModel.MotorDePonto.StoreId,
                        Description = "CASHBACK",
                        ValueCoupon = viewModel.MotorDePonto.RealValue,
                        AccountManager = viewModel.MotorDePonto.AccountManager
                    });
                    premio.Id = viewModel.MotorDePonto.AwardId.Value;
                    viewModel.Premio = _premioService.ObterAtivoPor(premio);
                    if (!Util.IsNull(viewModel.Premio) && !Util.IsDefault(viewModel.Premio.Id)) break;
                }
                catch (Exception e)
                { Console.WriteLine(e); throw; }
            }
            return viewModel;
        }
    }
}
