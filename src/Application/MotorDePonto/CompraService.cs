/*
 * Credits points for a purchase. Before conversion, the view model's Type is forced to Compra and
 * its document is normalized through Util.ToReplaceCpfCnpj, so the entity is built from those
 * values. Unlike the birthday and registration flows, points are not read from an extra-points
 * rule. After validation, the fill steps and an optional member check, the key service registered
 * for the request's Parceiro runs PreencherChave, and the stored points are whatever
 * request.Pontos holds after that. The entry is then valued, stored and forwarded to the matching
 * partner service, and failures become a result as in the other services.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class CompraService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IMembroClienteService _membroClienteService;
        /// <summary>
        /// Key builders; one is chosen per request by matching its Parceiro against the request's
        /// Parceiro.
        /// </summary>
        private readonly IEnumerable<IMotorDePontoChaveService> _motorDePontoChaveServices;
        private readonly IEnumerable<IParceiroService> _parceiroServices;

        public CompraService(IMotorDePontoRepository motorDePontoRepository, IEnumerable<IParceiroService> parceiroServices, IMembroClienteService membroClienteService, IEnumerable<IMotorDePontoChaveService> motorDePontoChaveServices)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _membroClienteService = membroClienteService;
            _motorDePontoChaveServices = motorDePontoChaveServices;
            _parceiroServices = parceiroServices;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Compra;

        public override MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            // Set before conversion so that request.Tipo, which is copied back from obj.Type
            // below, is Compra.
            obj.Type = SettingsEnum.TipoPontucacao.Compra;
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var request = new MotorDePontoPostgreSql();
            request.ConverterViewModelParaEntidade(obj);

            try
            {
                MotorDePontoPostgreSqlValidation.ValidarParaPontuar(request);

                request.PreencherListarPorDocumento(request);

                // Checked right after the document-based fill; a null Configuracao stops the
                // credit with "Regra não configurada.".
                if (request.Configuracao == null)
                    throw new Exception("Regra não configurada.");

                request.PreencherListarLocalVenda(request);
                request.PreencherListarParceiro(request);
                request.PreencherListarTipoMoeda(request);

                // Stored purchase entries are forced to active, approved and confirmed.
                request.Ativo = true;
                request.Aprovado = true;
                request.Status = SettingsEnum.StatusPontuacao.Confirmado;
                request.Tipo = obj.Type;

                // Optional per request: an active member with the same document under the same
                // MembroPaiId must exist, otherwise the result carries "Membro não encontrado".
                if (request.ValidarMembro)
                {
                    var membro = _membroClienteService.ObterPor(new MembroClientePostgreSql
                    {
                        Documento = request.Documento,
                        MembroPaiId = request.MembroPaiId,
                        Ativo = true
                    });

                    if (membro == null)
                        throw new Exception("Membro não encontrado");
                }

                // The first key service whose Parceiro equals request.Parceiro fills the key from
                // both the view model and the entity; this runs after the member check, so a
                // refused member never reaches it.
                _motorDePontoChaveServices.FirstOrDefault(x => x.Parceiro == request.Parceiro).PreencherChave(obj, request);

                // Values request.Pontos as it stands after the key step, using the rule's
                // conversion percentage.
                request.ValorConvertidoEmReais = CalcularValorEmDinheiro(obj.Rules.Regras.PorcentagemDeConversao, request.Pontos);

                MotorDePontoPostgreSqlValidation.ValidacaoFinal(request);

                // An exception here skips the partner notification and ends in the catch below.
                _motorDePontoRepository.Adicionar(request);

                // Only the first partner service matching PartnerGroupId is notified, and only
                // after the local insert succeeded.
                var parceiro = _parceiroServices.FirstOrDefault(x => x.Parceiro == obj.PartnerGroupId);
                parceiro?.Adicionar(new CreditoParceiroViewModel
                {
                    Key = request.Chave,
                    StoreId = request.MembroPaiId,
                    Type = request.Tipo,
                    Points = request.Pontos,
                    Document = request.Documento,
                    AccountManager = request.ResponsavelCadastro,
                    ConversionPercent = obj.Rules.Regras.PorcentagemDeConversao
                });

                return RetornoFinal(request);
            }
            catch (Exception ex)
            {
                // A message containing "duplicate key" is replaced by the localized
                // already-registered text for the request's language.
                if (ex.Message.Contains("duplicate key"))
                {
                    ex = new Exception(RManagerLang.JaCadastrado(request.Language));
                }

                // The failure result reports zero points and includes balance fields only when
                // request.ComRetorno is set.
                return Retorno(0, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, true, exception: ex, comSaldo: request.ComRetorno);
            }
        }
    }
}
