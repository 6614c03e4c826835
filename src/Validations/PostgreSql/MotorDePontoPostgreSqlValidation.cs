/*
 * Extension methods that check a points-engine record (MotorDePontoPostgreSql) or its list filter
 * before an operation, plus two helpers that turn a purchase-points rule into display text. All
 * methods except Validar and the two Regra overloads work the same way: they collect the label of
 * each blank or unset required field in order, and if any were found they throw one Exception. Its
 * message comes from Settings.CampoObrigatorioNaoInformado with the labels joined by ", ", so the
 * caller sees every missing field at once. Otherwise they return true. The methods share no state.
 * Each per-operation validator repeats the base checks on Documento, ResponsavelCadastro and
 * MembroPaiId and then adds the fields that its operation needs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Filtros;
using LordaVio.Shared.Domain.ViewModels;

using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Validations.PostgreSql
{
    
    
public static class MotorDePontoPostgreSqlValidation
{
        /// <summary>
        /// Reports its result as a flag and never throws. A null obj gives true. Otherwise, when
        /// the text form of Id is not blank, the result is whether ResponsavelCadastro is blank. A
        /// blank Id text gives true.
        /// </summary>
        public static bool Validar(this MotorDePontoPostgreSql obj)
        {
            if (obj != null)
            {
                if (!string.IsNullOrWhiteSpace(obj.Id.ToString()))
                {
                    return string.IsNullOrWhiteSpace(obj.ResponsavelCadastro);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only the base checks. obj is dereferenced directly, so it must not be null.
        /// Example: with Documento "" and MembroPaiId unset, the message is built from "CPF/CNPJ,
        /// Loja Id".
        /// </summary>
        public static bool ValidarParaPontuar(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            // An unset Guid (its default value) counts as a missing store id.
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }

            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }

        /// <summary>
        /// Validates a list filter. The store id is always required. The date rules apply only when
        /// FiltrarPorDataCadastro or FiltrarPorDataPedido is set: FiltrarPeriodo tests combinations
        /// of DataInicial and DataFinal, and FiltrarDia tests DataInicial alone. The two date flags
        /// run the same tests independently, so with both flags set a failing condition adds its
        /// text once per flag.
        /// </summary>
        public static bool ValidarParaListar(this MotorDePontoFiltro obj)
        {

            var mensagens = new List<String>();

            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }

            // Under FiltrarPeriodo, this adds the text when DataInicial is absent and DataFinal is
            // present.
            if (obj.FiltrarPorDataCadastro)
            {
                if (obj.DataInicial.HasValue == false && obj.DataFinal.HasValue && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data final válida");
                }
            }
            if (obj.FiltrarPorDataPedido)
            {
                if (obj.DataInicial.HasValue == false && obj.DataFinal.HasValue && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data final válida");
                }
            }


            // Under FiltrarPeriodo, this adds the text when both dates are absent.
            if (obj.FiltrarPorDataCadastro)
            {
                if (obj.DataInicial.HasValue == false && obj.DataFinal.HasValue == false && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data válida");
                }
            }
            if (obj.FiltrarPorDataPedido)
            {
                if (obj.DataInicial.HasValue == false && obj.DataFinal.HasValue == false && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data válida");
                }
            }



            // Under FiltrarPeriodo, this adds the text when DataInicial is present and DataFinal
            // is absent.
            if (obj.FiltrarPorDataCadastro)
            {
                if (obj.DataInicial.HasValue && obj.DataFinal.HasValue == false && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data inicial válida");
                }
            }
            if (obj.FiltrarPorDataPedido)
            {
                if (obj.DataInicial.HasValue && obj.DataFinal.HasValue == false && obj.FiltrarPeriodo)
                {
                    mensagens.Add("Informe uma data inicial válida");
                }
            }
            


            // FiltrarDia looks only at DataInicial. Example: FiltrarPorDataPedido true, FiltrarDia
            // true and DataInicial null add "Informe uma data inicial válida", and DataFinal is
            // never consulted.
            if (obj.FiltrarPorDataPedido)
            {
                if (obj.DataInicial.HasValue == false && obj.FiltrarDia)
                {
                    mensagens.Add("Informe uma data inicial válida");
                }
            }
            if (obj.FiltrarPorDataCadastro)
            {
                if (obj.DataInicial.HasValue == false && obj.FiltrarDia)
                {
                    mensagens.Add("Informe uma data inicial válida");
                }
            }
            

            // These entries are full sentences rather than field labels, but they still pass
            // through CampoObrigatorioNaoInformado joined by ", ".
            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }
        /// <summary>
        /// Base checks plus the game id (OutroId) and the coupon code (Cupom). Both are needed for
        /// coupon-based gamification scoring.
        /// </summary>
        public static bool ValidarParaPontuarGamificationCupom(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }
            // An OutroId with no value adds the game-id label.
            if (obj.OutroId.HasValue == false || obj.OutroId.HasValue == false)
            {
                mensagens.Add("Id do jogo");
            }
            if (string.IsNullOrWhiteSpace(obj.Cupom))
            {
                mensagens.Add("Código do cupom");
            }

            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }

        /// <summary>
        /// The same as the coupon variant without the Cupom check. This label ends with a period,
        /// and that period appears inside the joined list.
        /// </summary>
        public static bool ValidarParaPontuarGamification(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }
            if (obj.OutroId.HasValue == false || obj.OutroId.HasValue == false)
            {
                mensagens.Add("Id do jogo.");
            }
            
            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }

        /// <summary>
        /// Base checks plus RespostaId, which here is text and so is tested for blank rather than
        /// for a value.
        /// </summary>
        public static bool ValidarParaPontuarPesquisa(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }
            if (string.IsNullOrWhiteSpace(obj.RespostaId))
            {
                mensagens.Add("Id da resposta.");
            }
            
            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }
        /// <summary>
        /// Base checks plus DataAniversario, a nullable date that must hold a value.
        /// </summary>
        public static bool ValidarParaPontuarAniversario(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }
            if (obj.DataAniversario.HasValue == false)
            {
                mensagens.Add("Data de nascimento");
            }
            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }
        /// <summary>
        /// The referral fields are checked before the base fields, so the labels follow that order.
        /// Example: if every field is missing, the list reads "CPF/CNPJ, Cupom de indicação, Id do
        /// pedido, Responsável cadastro, Loja Id".
        /// </summary>
        public static bool ValidarParaPontuarIndicacao(this MotorDePontoPostgreSql obj)
        {
            var mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.DadoIndicacao))
            {
                mensagens.Add("Cupom de indicação");
            }
            if (string.IsNullOrWhiteSpace(obj.PedidoId))
            {
                mensagens.Add("Id do pedido");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (obj.MembroPaiId == default(Guid))
            {
                mensagens.Add("Loja Id");
            }

            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }

        /// <summary>
        /// Adds Chave and both descriptions to the base checks. The store id is tested through
        /// Util.IsDefault rather than by comparison with default(Guid).
        /// </summary>
        public static bool ValidacaoFinal(this MotorDePontoPostgreSql obj)
        {
            List<String> mensagens = new List<String>();

            if (string.IsNullOrWhiteSpace(obj.Chave))
            {
                mensagens.Add("Chave");
            }
            if (string.IsNullOrWhiteSpace(obj.DescricaoCurta))
            {
                mensagens.Add("Descrição resumida");
            }
            if (string.IsNullOrWhiteSpace(obj.DescricaoLonga))
            {
                mensagens.Add("Descrição completa");
            }
            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (Util.IsDefault(obj.MembroPaiId))
            {
                mensagens.Add("Loja Id");
            }
            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;
        }

        /// <summary>
        /// Base checks plus PremioId, a nullable id that must hold a value.
        /// </summary>
        public static bool ValidarParaResgatar(this MotorDePontoPostgreSql obj) {

            List<String> mensagens = new List<String>(0);

            if (string.IsNullOrWhiteSpace(obj.Documento))
            {
                mensagens.Add("CPF/CNPJ");
            }
            if (string.IsNullOrWhiteSpace(obj.ResponsavelCadastro))
            {
                mensagens.Add("Responsável cadastro");
            }
            if (Util.IsDefault(obj.MembroPaiId))
            {
                mensagens.Add("Loja Id");
            }
            if (obj.PremioId.HasValue == false)
            {
                mensagens.Add("Prêmio Id");
            }

            if (mensagens.Any())
            {
                throw new Exception(Settings.CampoObrigatorioNaoInformado(string.Join(", ", mensagens)));
            }

            return true;

        }
        /// <summary>
        /// Builds the rule text in English when RManagerLang.IsUsa(language) is true, and otherwise
        /// in Portuguese. The first line states ValorReal = ValorPonto. When DinheiroPontoComDobro
        /// is set, the double-accumulation line is appended after "&amp;#10;", the numeric
        /// character reference for a line feed, which renders as a break where the text is shown as
        /// markup. Example: ValorReal 1, ValorPonto 10, flag off, Portuguese gives "Simples: (1 em
        /// real(is)) = (10 em ponto(s)) ", trailing space included.
        /// </summary>
        public static string Regra(this string language, ConfiguracoesParaPontuarPorCompraPostgreSql configuracao)
        {
            string texto;
            if (RManagerLang.IsUsa(language))
            {
                texto = $"Simple: ({configuracao.ValorReal} in real(s)) = ({configuracao.ValorPonto} in point(s)) ";

                if (configuracao.DinheiroPontoComDobro)
                {
                    texto = $"{texto}&#10;Double accumulation: (above {configuracao.ValorRealAcimaComDobro} real(s)) = (each 1 real is equal to {configuracao.ValorPontoAcimaComDobro} point(s))";
                }

                return texto;
            }

            texto = $"Simples: ({configuracao.ValorReal} em real(is)) = ({configuracao.ValorPonto} em ponto(s)) ";

            if (configuracao.DinheiroPontoComDobro)
            {
                texto = $"{texto}&#10;Acumulo em dobro: (acima de {configuracao.ValorRealAcimaComDobro} real(is)) = (cada 1 real é igual a {configuracao.ValorPontoAcimaComDobro} ponto(s))";
            }

            return texto;
        }

        /// <summary>
        /// The same text for the view-model configuration. Change both overloads together so the
        /// entity and the view model keep describing the rule identically.
        /// </summary>
        public static string Regra(this string language, ConfiguracoesParaPontuarPorCompraViewModel configuracao)
        {
            string texto;
            if (RManagerLang.IsUsa(language))
            {
                texto = $"Simple: ({configuracao.ValorReal} in real(s)) = ({configuracao.ValorPonto} in point(s)) ";

                if (configuracao.DinheiroPontoComDobro)
                {
                    texto = $"{texto}&#10;Double accumulation: (above {configuracao.ValorRealAcimaComDobro} real(s)) = (each 1 real is equal to {configuracao.ValorPontoAcimaComDobro} point(s))";
                }

                return texto;
            }

            texto = $"Simples: ({configuracao.ValorReal} em real(is)) = ({configuracao.ValorPonto} em ponto(s)) ";

            if (configuracao.DinheiroPontoComDobro)
            {
                texto = $"{texto}&#10;Acumulo em dobro: (acima de {configuracao.ValorRealAcimaComDobro} real(is)) = (cada 1 real é igual a {configuracao.ValorPontoAcimaComDobro} ponto(s))";
            }

            return texto;
        }

    }
}
