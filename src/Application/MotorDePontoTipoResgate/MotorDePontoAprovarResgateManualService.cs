/*
 * Records a manually approved redemption locally and calls no partner. The request is filled from
 * the points-engine data and validated. It is then marked as an active, approved Resgate with a
 * coupon code generated from the member's document, saved through the repository, and answered
 * with a fixed Portuguese success message.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Domain.Validations.PostgreSql;

namespace LordaVio.Shared.Domain.Application.MotorDePontoTipoResgate
{
    public class MotorDePontoAprovarResgateManualService : BaseMotorDePontoService, IMotorDePontoAprovarResgateManualService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;

        public MotorDePontoAprovarResgateManualService(IMotorDePontoRepository motorDePontoRepository)
        {
            _motorDePontoRepository = motorDePontoRepository;
        }

        /// <summary>
        /// This is the key for this redemption type. This class implements
        /// IMotorDePontoAprovarResgateManualService rather than IMotorDePontoTipoResgateService.
        /// </summary>
        public string Tipo => "aprovar-resgate-manual";

        public Entities.PostgreSql.MotorDePontoResultPostgreSql DebitoParceiro(TipoResgateViewModel viewModel)
        {
            viewModel.Request.PreencherParceiro(viewModel.MotorDePonto);
            viewModel.Request.ConverterViewModelParaEntidade(viewModel.MotorDePonto);
            viewModel.Request.PreencherListarPorDocumento(viewModel.Request);
            // Validation runs after the partner, entity and document data are filled in, and
            // before the sale point, partner list and currency type are loaded.
            MotorDePontoPostgreSqlValidation.ValidarParaResgatar(viewModel.Request);
            viewModel.Request.PreencherListarLocalVenda(viewModel.Request);
            viewModel.Request.PreencherListarParceiro(viewModel.Request);
            viewModel.Request.PreencherListarTipoMoeda(viewModel.Request);
            // ValorReais is set to zero, while ValorConvertidoEmReais takes the award's coupon
            // value further down.
            viewModel.Request.ValorReais = decimal.Zero;
            viewModel.Request.Ativo = true;
            viewModel.Request.Status = SettingsEnum.StatusPontuacao.Ativo;
            viewModel.Request.Tipo = SettingsEnum.TipoPontucacao.Resgate;
            viewModel.Request.Aprovado = true;
            viewModel.Request.CodigoCupom = Util.GenerateCoupon(viewModel.Request.Documento);
            viewModel.Request.PreencherPontosResgateEstornoOuResgate(viewModel.Request);
            viewModel.Request.PreencherDescricaoLongaResgate(viewModel.Request);
            // The award is read from MotorDePonto.Premio and the balance from
            // Saldo.SaldoDePontoAtual.
            viewModel.Request.PreencherChaveResgateParceiro(viewModel.Request, viewModel.MotorDePonto.Premio, viewModel.Saldo.SaldoDePontoAtual);
            viewModel.Request.ValorConvertidoEmReais = viewModel.MotorDePonto.Premio.ValorCupom;
            _motorDePontoRepository.Adicionar(viewModel.Request);

            var message = "Parabéns, o resgate foi concluido com sucesso!";

            // Returns the points, the currency type as an int, the store id, the document and the
            // generated coupon, the same fields the partner-backed types return.
            return Retorno(viewModel.Request.Pontos, (int)viewModel.Request.TipoMoeda, viewModel.Request.MembroPaiId, viewModel.Request.Documento, false, message, null, viewModel.Request.CodigoCupom);
        }
    }
}
