/*
 * Handles a product redemption that needs manual approval. The dispatcher picks it through Tipo
 * "produto-manual" when the product is external, when the integration asks for manual redemption,
 * or when the award has neither SKU nor product code. DebitoParceiro never calls Resgatar on the
 * partner and writes no points entry or credit record here. It records a pending approval request
 * and returns a success message without a coupon.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations;
using LordaVio.Shared.Domain.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePontoTipoResgate
{
    public class MotorDePontoProdutoManualService : BaseMotorDePontoService, IMotorDePontoTipoResgateService
    {
        private readonly IMotorDePontoCreditoService _motorDePontoCreditoService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IPremioCupomLogService _premioCupomLogService;
        private readonly IEnumerable<IResgatarNoParceiroService> _resgatarNoParceiroService;
        private readonly IPremioAprovarService _premioAprovarService;

        public MotorDePontoProdutoManualService(IMotorDePontoRepository motorDePontoRepository,
               IEnumerable<IResgatarNoParceiroService> resgatarNoParceiroService,
               IPremioCupomLogService premioCupomLogService, IMotorDePontoCreditoService motorDePontoCreditoService,
               IPremioAprovarService premioAprovarService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _premioCupomLogService = premioCupomLogService;
            _resgatarNoParceiroService = resgatarNoParceiroService;
            _motorDePontoCreditoService = motorDePontoCreditoService;
            _premioAprovarService = premioAprovarService;
        }

        public string Tipo => "produto-manual";

        public MotorDePontoResultPostgreSql DebitoParceiro(TipoResgateViewModel viewModel)
        {
            // A partner redemption service for the engine's partner group must still exist and
            // pass validation, even though it is never invoked here.
            MotorDePontoResgateValidation.ValidarServico(_resgatarNoParceiroService.FirstOrDefault(x => x.GrupoParceiroId == viewModel.MotorDePonto.PartnerGroupId));

            // The approval starts active and not approved. It links the award, store, partner
            // group, account manager and document so the award can be decided on later.
            var premioAprovarViewModel = new PremioAprovarViewModel()
            {
                AccountManager = viewModel.Request.ResponsavelCadastro,
                StoreId = viewModel.Request.MembroPaiId,
                Active = true,
                Approved = false,
                AwardId = viewModel.Premio.Id,
                PartnerId = viewModel.MotorDePonto.PartnerGroupId,
                Document = viewModel.Request.Documento
            };
            _premioAprovarService.Adicionar(premioAprovarViewModel);

            var message = $"Parabéns {viewModel.Membro.PrimeiroNome}, seu resgate foi concluido com sucesso!{System.Environment.NewLine}Aguarde a aprovação e/ou reprovação do seu prêmio.";
            // No coupon code is passed. The message is built only in Portuguese, whatever the
            // Language value.
            return Retorno(viewModel.Request.Pontos, (int)viewModel.Request.TipoMoeda, viewModel.Request.MembroPaiId, viewModel.Request.Documento, false, message);
        }
    }
}
