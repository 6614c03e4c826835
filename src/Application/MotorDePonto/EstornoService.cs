/*
 * Records a point reversal (estorno) for a member as a debit entry. Debito converts and validates
 * the request and fills document, location, partner, currency, reversal points and a long
 * description. It then marks the record with Estorno status and type and builds its key. Before
 * storing, it optionally confirms an active member exists and checks the reversal against the base
 * class's Saldo. Unlike the credit services, this method has no try/catch, so every validation
 * failure is thrown to the caller.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.Validations.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Extensions;
using System;
using Lang = LordaVio.Shared.Packages.ResourceManager.RManagerLang;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public class EstornoService : BaseMotorDePontoService, IMotorDePontoInternoService
    {
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly IMembroClienteService _membroClienteService;

        public EstornoService(IMotorDePontoRepository motorDePontoRepository, IMembroClienteService membroClienteService)
        {
            _motorDePontoRepository = motorDePontoRepository;
            _membroClienteService = membroClienteService;
        }

        public SettingsEnum.TipoPontucacao Tipo => SettingsEnum.TipoPontucacao.Estorno;

        public override MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj)
        {
            var request = new MotorDePontoPostgreSql();
            request.ConverterViewModelParaEntidade(obj);
            MotorDePontoPostgreSqlValidation.ValidarParaPontuar(request);

            request.PreencherListarPorDocumento(request);
            request.PreencherListarLocalVenda(request);
            request.PreencherListarParceiro(request);
            request.PreencherListarTipoMoeda(request);
            // Sets request.Pontos; the balance checks below treat it as a negative amount to
            // subtract.
            request.PreencherPontosResgateEstornoOuResgate(request); 
            request.PreencherDescricaoLongaEstorno(request);
            // A reversal carries no money value, so ValorReais is zeroed.
            request.ValorReais = 0;
            request.Ativo = true;
            request.Aprovado = true;
            request.Status = SettingsEnum.StatusPontuacao.Estorno;
            request.Tipo = SettingsEnum.TipoPontucacao.Estorno;
            request.PreencherChaveEstorno(request);
                                                       
            // Member lookup runs only when the caller sets ValidMember; it requires an active
            // member with this document under the same parent member.
            if (obj.ValidMember)
            {
                var consultaMembro = _membroClienteService.ObterPor(new MembroClientePostgreSql
                {
                    Documento = request.Documento,
                    MembroPaiId = request.MembroPaiId,
                    Ativo = true
                });

                if (consultaMembro == null)
                    throw new Exception("Nenhum registro encontrado.");
            }

            // Reads the current balance from the base class's Saldo.
            if (Saldo.SaldoDePontoAtual <= 0)
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este estorno.");

            // Rejects zero points or a reversal larger than the balance. Example: balance 100,
            // Pontos -30 gives 30 ≤ 100 and passes. Pontos -150 gives 150 > 100 and throws.
            if (request.Pontos == 0 || -request.Pontos > Saldo.SaldoDePontoAtual)
                throw new Exception("Desculpe, seu saldo é insuficiente para realizar este estorno.");

            _motorDePontoRepository.Adicionar(request);
            // Points are negated for the result, so Pontos -30 is reported as 30.
            return Retorno(pontos: request.Pontos * (-1), tipoMoeda: (int)request.TipoMoeda, request.MembroPaiId, request.Documento);
        }
    }
}
