/*
 * Reports a customer's points balance and its cash value for a store, and lists the customer's
 * points statement page by page. ObterSaldo resolves the customer's document, looking the member
 * up by e-mail when needed. It reads the balances from the points repository and can add the
 * member's name and level. It then applies the store's loyalty rules to convert the balance to
 * money and to enforce minimum and maximum redemption values. Extrato reads one page of movements
 * plus a separate total count and maps each row to a localized view model.
 */
using LordaVio.Shared.Domain.Application.MotorDePonto;
using LordaVio.Shared.Domain.Entities.Generico;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Helpers;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.Interfaces.Repositories.PostgreSql;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace LordaVio.Shared.Domain.Application
{
    public class MotorDePontoSaldoService : BaseMotorDePontoService, IMotorDePontoSaldoService
    {
        private readonly IRegrasService _regrasService;
        private readonly IMembroClienteService _membroClienteService;
        private readonly IMotorDePontoRepository _motorDePontoRepository;
        private readonly INivelMembroService _nivelClienteService;
        /// <summary>
        /// Holds the loyalty rules of the latest ObterSaldo call; it is overwritten in that
        /// method's rules step and read only there.
        /// </summary>
        private RegrasFidelidadePostgreSql regrasFidelidadePostgreSql;

        public MotorDePontoSaldoService(IRegrasService regrasService, IMembroClienteService membroClienteService, IMotorDePontoRepository motorDePontoRepository, INivelMembroService nivelClienteService)
        {
            _regrasService = regrasService;
            _membroClienteService = membroClienteService;
            _motorDePontoRepository = motorDePontoRepository;
            _nivelClienteService = nivelClienteService;
        }

        /// <summary>
        /// Retorna o saldo do ponto de acordo com o documento
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public MotorDePontoResultPostgreSql ObterSaldo(MotorDePontoViewModel obj)
        {
            // Checks the document up front, using the inherited localizer's invalid-document
            // message.
            Util.IsNullWithMessage(obj.Document, _localizers["lbdocumentoinvalido"]);

            MembroClientePostgreSql membro;
            // An e-mail is accepted in place of a document. The active member with that
            // lower-cased address in this store is looked up and its document replaces the e-mail.
            // ValidMember is cleared, so the lookup by document further down is skipped.
            if (Util.IsEmail(obj.Document))
            {
                membro = _membroClienteService.ObterPorEmail(new MembroClientePostgreSql
                {
                    MembroPaiId = obj.StoreId,
                    Email = Util.ToLowerCase(obj.Document),
                    Ativo = true,
                    Language = obj.Language
                });

                // With no member for the e-mail, the call stops here with the no-customer message.
                Util.IsNullWithException(membro, _localizers, _localizers["msgnenhumcliente"]);
                obj.Document = membro.Documento;
                obj.ValidMember = false;
            }

            // The document is normalized before the repository query and copied into the result,
            // so callers get the same form the balance was found under.
            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);

            var entity = new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
            };

            // Supplies the total, approved and pre-approved balances that are copied into the
            // result below.
            var saldoDoCliente = _motorDePontoRepository.SaldoPendenteAprovar(entity);

            // Points earned start at zero because this only reads a balance; the current balance
            // is also given with decimals removed through RemoveDecimal.
            var result = new MotorDePontoResultPostgreSql
            {
                PontosGanhos = decimal.Zero,
                PontosSemCasaDecimal = decimal.Zero,
                SaldoDePontoAtual = saldoDoCliente.Saldo,
                SaldoAprovado = saldoDoCliente.SaldoAprovado,
                SaldoPreAprovado = saldoDoCliente.SaldoPreAprovado,
                SaldoDePontoAtualSemCasasDecimais = RemoveDecimal(saldoDoCliente.Saldo),
                Membro = new MembroMotorDePontoPostgreSql
                {
                    Documento = obj.Document
                }
            };

            // The name lookup is best effort: any failure is written to the console, and the
            // result keeps only the document with the name left unset.
            try
            {
                if (obj.ValidMember)
                {
                    membro = _membroClienteService.ObterPor(new MembroClientePostgreSql
                    {
                        Documento = obj.Document,
                        MembroPaiId = obj.StoreId,
                        Ativo = true
                    });

                    result.Membro.Documento = membro?.Documento;
                    result.Membro.Nome = membro?.Nome;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            try
            {
                // Rules passed in by the caller are used as they are; otherwise the store's rules
                // for the Dashboard app are loaded.
                var regra = Util.IsNull(obj.Rules) ? _regrasService.Obter(new RegraViewModel { StoreId = obj.StoreId, App = SettingsEnum.App.Dashboard }) : obj.Rules;
                regrasFidelidadePostgreSql = regra?.Regras;
                var configPontosMaisDinheiro = regrasFidelidadePostgreSql?.PontosMaisDinheiro;

                // A missing rule set, loyalty rules or points-plus-money configuration aborts with
                // the no-rule message, since every later step reads them.
                if (regra == null || regrasFidelidadePostgreSql == null || configPontosMaisDinheiro == null)
                {
                    throw new Exception(_localizers["msgnenhumaregra"]);
                }

                // The whole balance is converted with the store's conversion percentage.
                // TotalSaldoEmDinheiroDisponivel keeps this uncapped amount, and PontosNecessarios
                // starts as the whole balance.
                var valorConvertido = CalcularValorEmDinheiro(regrasFidelidadePostgreSql.PorcentagemDeConversao, saldoDoCliente.Saldo);
                result.PontosNecessarios = RemoveDecimal(saldoDoCliente.Saldo);
                result.TotalSaldoEmDinheiroDisponivel = Util.AdicionarCasaDecimal(valorConvertido, 2);

                var pontoNome = regra?.Regras?.Customizacao?.NomePontos;
                // Stores without a custom points name get "pts".
                result.NomePontos = string.IsNullOrWhiteSpace(pontoNome) ? "pts" : pontoNome;

                // Level data is added only when requested, and ObterNivel receives the normalized
                // document.
                if (obj.LevelValid)
                {
                    result = ObterNivel(result, obj.StoreId, obj.Document);
                }

                //realiza a validacao usando a configuracao do valor minimo
                if (obj.RedeemValid && obj.Cashback && configPontosMaisDinheiro.ValorMinimo > decimal.Zero &&
                    configPontosMaisDinheiro.ValorMinimo > valorConvertido)
                {
                    // Reached only for cashback redemptions whose configured minimum is above zero
                    // and exceeds the converted value. For example, a minimum of 50 against 30
                    // gives the insufficient-balance message.
                    throw new Exception(_localizers["msgsaldoinsuficiente"]);
                }

                // With cashback on and the converted value above a positive maximum, points needed
                // shrink to the share of the balance the maximum buys. Example: a converted value
                // of 200 with a maximum of 50 gives porcentagemDescontada = 100 - 25 = 75. A
                // balance of 1000 then needs 1000 - 750 = 250 points, and the available money
                // becomes 50. The converted value exceeds a positive maximum here, so the division
                // never sees zero.
                if (obj.Cashback && configPontosMaisDinheiro.ValorMaximo > decimal.Zero && valorConvertido > configPontosMaisDinheiro.ValorMaximo)
                {
                    var porcentagemDescontada = 100 - ((configPontosMaisDinheiro.ValorMaximo / valorConvertido) * 100);
                    result.PontosNecessarios = RemoveDecimal(result.SaldoDePontoAtual - (result.SaldoDePontoAtual * (porcentagemDescontada / 100)));
                    valorConvertido = configPontosMaisDinheiro.ValorMaximo;
                }

                // Unlike the total set above, this is the amount after the maximum cap, passed
                // through AdicionarCasaDecimal with 2.
                result.SaldoEmDinheiroDisponivel = Util.AdicionarCasaDecimal(valorConvertido, 2);
            }
            catch (Exception ex)
            {
                // Any failure in the rules step is re-raised as a plain Exception carrying only
                // the original message.
                throw new Exception(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Copies the level description, order and required points from the level service into the
        /// given result and returns that same instance. When no level is returned, the result comes
        /// back unchanged.
        /// </summary>
        private MotorDePontoResultPostgreSql ObterNivel(MotorDePontoResultPostgreSql motorDePontoResultPostgreSql, Guid membroPaiId, string documento)
        {
            var result = _nivelClienteService.Obter(new NivelMembroViewModel
            {
                StoreId = membroPaiId,
                Document = documento
            });

            if (result == null)
                return motorDePontoResultPostgreSql;

            motorDePontoResultPostgreSql.Membro.Nivel = result.ConfiguracaoNivel.Descricao;
            motorDePontoResultPostgreSql.Membro.OrdemNivel = result.ConfiguracaoNivel.Ordem;
            motorDePontoResultPostgreSql.Membro.PontosNivel = result.ConfiguracaoNivel.Pontos;

            return motorDePontoResultPostgreSql;
        }

        /// <summary>
        /// Retorna os dados do Extrato com paginação de acordo com o documento
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Resultado Extrato(MotorDePontoViewModel obj)
        {
            // Page size is capped at 100, so 250 becomes 100; smaller values pass through
            // unchanged.
            obj.Limit = obj.Limit > 100 ? 100 : obj.Limit;

            obj.Document = Util.ToReplaceCpfCnpj(obj.Document);
            var entity = new MotorDePontoPostgreSql
            {
                MembroPaiId = obj.StoreId,
                Documento = obj.Document,
                Limit = obj.Limit,
                Offset = obj.Offset
            };

            // ListarTodos returns only the requested page. The total across pages comes from the
            // separate ObterTotalListarTodos call below, built from the same entity.
            var result = _motorDePontoRepository.ListarTodos(entity);

            // Each row becomes a view model with localized texts for status, type, point of sale,
            // currency, approval and the active flag, plus the date formatted with the inherited
            // culture. If the repository returns null, the mapped collection is null too.
            return new Resultado(result?.Select(item => new MotorDePontoViewModel
            {
                Limit = obj.Limit,
                Offset = obj.Offset,
                TotalRecords = item.TotalRegistros,
                Id = item.Id,
                StoreId = item.MembroPaiId,
                Document = item.Documento,
                AwardId = item.PremioId,
                Points = item.Pontos,
                RealValue = item.ValorReais,
                Status = item.Status,
                StatusDescription = UtilsService.ObterStatus(item, _localizers),
                Type = item.Tipo,
                TypeDescription = UtilsService.ObterTipo(item, _localizers),
                Partner = item.Parceiro,
                PartnerDescription = item.Parceiro.GetDescription(),
                ShopForSale = item.LocalVenda,
                ShopForSaleDescription = UtilsService.ObterLocalVenda(item, _localizers),
                CurrencyType = item.TipoMoeda,
                CurrencyTypeDescription = UtilsService.ObterTipoMoeda(item, _localizers),
                ShortDescription = item.DescricaoCurta,
                LongDescription = item.DescricaoLonga,
                Key = item.Chave,
                Approved = item.Aprovado,
                ApprovedDescription = item.Aprovado ? _localizers["textaprovado"] : _localizers["textpendente"],
                DateRegister = item.DataCadastro,
                DateRegisterDescription = item.DataCadastro.ToString(_cultureInfo),
                Active = item.Ativo,
                ActiveDescription = item.Ativo ? _localizers["textativo"] : _localizers["textinativo"],
                AccountManager = item.ResponsavelCadastro,
            }), _motorDePontoRepository.ObterTotalListarTodos(entity).TotalRegistros, obj.Limit, obj.Offset);
        }
    }
}
