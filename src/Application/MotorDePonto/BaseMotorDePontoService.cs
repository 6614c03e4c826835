/*
 * Shared base for the points-engine services. Its virtual Credito, Debito, DebitoParceiro and
 * PrepararEmailDeResgate throw NotSupportedException until a subclass overrides them. It also
 * provides builders that turn points, balance and errors into a MotorDePontoResultPostgreSql,
 * award-category checks over Util, and the purchase-points calculation. Subclasses run their own
 * flow and end with RetornoFinal on success or Retorno with the exception on failure. Retorno
 * reads the Saldo property, so the balance must be set on the instance beforehand for results to
 * show it; otherwise the balance fields are zero.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace LordaVio.Shared.Domain.Application.MotorDePonto
{
    public abstract class BaseMotorDePontoService : BaseCalculoMotorDePontoService
    {
        /// <summary>
        /// Built from the name of whichever assembly calls the getter, with dots replaced by spaces
        /// and the result lowercased, e.g. "A.B.C" becomes "a b c".
        /// </summary>
        protected static string NomeProjeto => Assembly.GetCallingAssembly().GetName().Name.Replace(".", " ").ToLower();
        protected static string Versao => Assembly.GetCallingAssembly().GetName().Version.ToString();
        /// <summary>
        /// A new pt-BR culture object is created on every read.
        /// </summary>
        protected static CultureInfo _currentUICulture => new CultureInfo("pt-BR");
        /// <summary>
        /// Balance that Retorno copies into results; while null, the balance fields of a result are
        /// zero.
        /// </summary>
        public virtual MotorDePontoResultPostgreSql Saldo { get; set; }

        public virtual MotorDePontoResultPostgreSql Credito(MotorDePontoViewModel obj)
        {
            throw new NotSupportedException();
        }

        public virtual MotorDePontoResultPostgreSql Debito(MotorDePontoViewModel obj)
        {
            throw new NotSupportedException();
        }

        public virtual void PrepararEmailDeResgate(PreparaEmailViewModel preparaEmail)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Manual and automatic product awards differ only in the SKU: a product-award category
        /// with a blank SKU is manual, and one with a non-blank SKU is automatic.
        /// </summary>
        protected bool IsManualProduct(Guid categoryId, string sku) => Util.IsProductAward(categoryId) && string.IsNullOrWhiteSpace(sku);
        protected bool IsManualProduct(Guid categoryId) => Util.IsProductAward(categoryId);
        /// <summary>
        /// These three compare Util's type string for the category against fixed literals, so a
        /// category of any other type matches none of them.
        /// </summary>
        protected bool IsFixed(Guid categoryId) => Util.TypeAwardByStr(categoryId) == "fixed";
        protected bool IsDiscount(Guid categoryId) => Util.TypeAwardByStr(categoryId) == "discount";
        protected bool IsShipping(Guid categoryId) => Util.TypeAwardByStr(categoryId) == "free-shipping";
        protected bool IsAutomaticProduct(Guid categoryId, string sku) => Util.IsProductAward(categoryId) && !string.IsNullOrWhiteSpace(sku);

        public virtual MotorDePontoResultPostgreSql DebitoParceiro(MotorDePontoViewModel obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Math.Round to two places uses the default to-even midpoint rule, e.g. 2.345 becomes 2.34
        /// and 2.355 becomes 2.36.
        /// </summary>
        protected static decimal RemoveDecimal(decimal value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Message precedence: an exception always wins, and a message containing "chave_unica" is
        /// replaced by a fixed already-registered text. Without an exception, a caller message is
        /// kept; otherwise acumulo picks either the congratulation text with the rounded points or
        /// the generic success text.
        /// </summary>
        protected MotorDePontoResultPostgreSql Retorno(decimal pontos, int tipoMoeda, Guid membroPaiId, string documento, bool acumulo = true, string mensagem = null, Exception exception = null, string codigoCupom = null, string premioId = null, bool comSaldo = true)
        {
            var saldo = Saldo;

            if (exception != null)
            {
                if (exception.Message.Contains("chave_unica"))
                {
                    mensagem = "Pontuação já cadastrada.";
                }
                else
                {
                    mensagem = exception.Message;
                }
            }
            else
            {
                mensagem = Util.IsNull(mensagem) ? acumulo ? Settings.ParabensPontosParaResgate(Util.RemoveDecimal(pontos), "pts") : Settings.TransacaoEfetuadoComSucesso : mensagem;
            }

            // With comSaldo false, only Sucesso, Mensagem and the coupon code are set; points,
            // prize id and balance stay at their defaults.
            if (!comSaldo)
            {
                return new MotorDePontoResultPostgreSql
                {
                    Sucesso = exception == null,
                    Mensagem = mensagem,
                    CodigoCupom = !string.IsNullOrWhiteSpace(codigoCupom) ? codigoCupom : null
                };
            }

            // A blank coupon code or prize id is stored as null, and PontosSemCasaDecimal holds
            // the rounded form of the same points.
            return new MotorDePontoResultPostgreSql
            {
                CodigoCupom = !string.IsNullOrWhiteSpace(codigoCupom) ? codigoCupom : null,
                PremioId = !string.IsNullOrWhiteSpace(premioId) ? premioId : null,
                Sucesso = exception == null,
                Mensagem = mensagem,
                PontosGanhos = pontos,
                SaldoDePontoAtual = saldo == null ? 0 : saldo.SaldoDePontoAtual,
                SaldoDePontoAtualSemCasasDecimais = saldo == null ? 0 : saldo.SaldoDePontoAtualSemCasasDecimais,
                PontosSemCasaDecimal = Util.RemoveDecimal(pontos)
            };
        }

        /// <summary>
        /// In this overload the caller sets Sucesso directly; the exception only replaces the
        /// message, using the same "chave_unica" rule.
        /// </summary>
        protected MotorDePontoResultPostgreSql Retorno(bool sucesso, string mensagem, Exception exception = null)
        {
            if (!Util.IsNull(exception))
            {
                if (exception.Message.Contains("chave_unica"))
                {
                    mensagem = "Pontuação já cadastrada.";
                }
                else
                {
                    mensagem = exception.Message;
                }
            }

            return new MotorDePontoResultPostgreSql
            {
                Sucesso = sucesso,
                Mensagem = mensagem,
                CodigoCupom = null
            };
        }

        /// <summary>
        /// When ComRetorno is false, the result is an empty object with default fields. Otherwise
        /// it is the full result with balance, since comSaldo then receives true.
        /// </summary>
        protected MotorDePontoResultPostgreSql RetornoFinal(MotorDePontoPostgreSql request)
        {
            if (!request.ComRetorno)
                return new MotorDePontoResultPostgreSql();

            return Retorno(request.Pontos, (int)request.TipoMoeda, request.MembroPaiId, request.Documento, true, comSaldo: request.ComRetorno);
        }

        /// <summary>
        /// Purchase value divided by the method's ValorReais, times its ValorPonto, rounded to 2
        /// places, e.g. 150 / 10 * 2 = 30. Returns 0 when no method is active or no entry has the
        /// same Tipo as PaymentType.
        /// </summary>
        private decimal PreencherPontosPorCompraPorExtra(MotorDePontoViewModel obj)
        {
            var metodoDePagamento = obj.Rules.Regras.MetodoDePagamento;

            if (metodoDePagamento == null || !metodoDePagamento.Any(x => x.Ativo))
                return 0;

            var tipoPontuacaoExtra = metodoDePagamento.FirstOrDefault(x => x.Tipo == obj.PaymentType);

            if (tipoPontuacaoExtra != null)
                return Math.Round(((obj.RealValue / tipoPontuacaoExtra.ValorReais) * tipoPontuacaoExtra.ValorPonto), 2);

            return 0;
        }

        /// <summary>
        /// Falls back to Normal when the rules are missing, the method list is null or empty, or no
        /// active entry matches the current PaymentType; otherwise the PaymentType sent in is kept.
        /// </summary>
        private void PreencherTipoPontuacaoExtra(MotorDePontoViewModel obj)
        {
            if (obj.Rules == null)
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Normal;
                return;
            }

            if (obj.Rules.Regras.MetodoDePagamento == null)
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Normal;
                return;
            }

            if (!obj.Rules.Regras.MetodoDePagamento.Any())
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Normal;
                return;
            }

            if (!obj.Rules.Regras.MetodoDePagamento.Any(x => x.Tipo == obj.PaymentType && x.Ativo))
            {
                obj.PaymentType = SettingsEnum.TipoPontuacaoExtra.Normal;
                return;
            }
        }

        /// <summary>
        /// The type is settled first, so the three branches below all see the final PaymentType and
        /// exactly one of them assigns Points. For Normal, CalcularPontosNormais runs when
        /// Settings.DinheiroPonto is on and CalcularPontosEmDobro when it is off.
        /// </summary>
        protected void PreencherPontosPorCompra(MotorDePontoViewModel obj)
        {
            PreencherTipoPontuacaoExtra(obj);

            if (obj.PaymentType != SettingsEnum.TipoPontuacaoExtra.Normal)
                obj.Points = PreencherPontosPorCompraPorExtra(obj);

            if (obj.PaymentType == SettingsEnum.TipoPontuacaoExtra.Normal && obj.Settings.DinheiroPonto)
                obj.Points = CalcularPontosNormais(obj);

            if (obj.PaymentType == SettingsEnum.TipoPontuacaoExtra.Normal && !obj.Settings.DinheiroPonto)
                obj.Points = CalcularPontosEmDobro(obj);
        }
    }
}
