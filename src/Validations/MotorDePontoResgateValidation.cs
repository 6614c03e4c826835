/*
 * Guard checks for the points-redemption flow: each method either returns normally or throws an
 * Exception whose message is the text shown to the user. The null checks for the prize, the
 * customer and the two services hand the value to IsNullWithException. The balance and amount
 * checks pick an English or Portuguese message through RManagerLang.IsUsa, using the language
 * argument.
 */
using System;
using LordaVio.Shared.Domain.Entities;
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;
using LordaVio.Shared.Packages.Common.Helpers;
using LordaVio.Shared.Packages.ResourceManager;

namespace LordaVio.Shared.Domain.Validations
{
    public static class MotorDePontoResgateValidation
    {
        public static void ValidarPremio(this PremioPostgreSql premio)
            => premio.IsNullWithException("No prizes found.");

        public static void ValidarMembroCliente(this MembroCliente membroCliente)
            => membroCliente.IsNullWithException("No customers found.");

        public static void ValidarMembroCliente(this MembroClientePostgreSql membroCliente)
            => membroCliente.IsNullWithException("No customers found.");

        /// <summary>
        /// These two overloads call IsNullWithException without a message argument.
        /// </summary>
        public static void ValidarServico(this IResgatarNoParceiroService resgatarNoParceiroService)
            => resgatarNoParceiroService.IsNullWithException();

        public static void ValidarServico(this IMotorDePontoTipoResgateService motorDePontoTipoResgateService)
            => motorDePontoTipoResgateService.IsNullWithException();

        public static void ValidarSaldoDisponivelParaResgate(this MotorDePontoPostgreSql request, MotorDePontoResultPostgreSql saldo, string language)
        {
            var msgEnUsa = "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon.";
            var msgPtBr = "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio";

            var msgErro = RManagerLang.IsUsa(language) ? msgEnUsa : msgPtBr;
            // Whether the balance covers the request is decided by SaldoDisponivelParaResgate on
            // the request; this method only turns a false result into the exception.
            if (!request.SaldoDisponivelParaResgate(saldo))
                throw new Exception(msgErro);
        }

        public static void ValidarPontos(this decimal pontos, string language)
        {
            var msgEnUsa = "Enter how many points you want to redeem.";
            var msgPtBr = "Informe quantos pontos deseja resgatar.";

            var msgErro = RManagerLang.IsUsa(language) ? msgEnUsa : msgPtBr;
            
            // Zero counts as missing, so 0 throws while 0.01 passes; negative values also throw.
            if (pontos <= decimal.Zero)
                throw new Exception(msgErro);
        }

        public static void ValidarSaldo(this decimal saldo, string language)
        {
            var msgEnUsa = "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon.";
            var msgPtBr = "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio";

            var msgErro = RManagerLang.IsUsa(language) ? msgEnUsa : msgPtBr;

            if (saldo <= decimal.Zero)
                throw new Exception(msgErro);
        }

        public static void ValidarIntegracao(this MotorDePontoPostgreSql request)
        {
            // A missing integration and an inactive one give the same exception.
            if (request.Integracao == null || !request.Integracao.Ativo)
                throw new Exception("No integration performed, check.");
        }

        public static void ValidarSaldo(this decimal totalSaldoEmDinheiroDisponivel, decimal valorEmReal, string language)
        {
            // Equality passes: with 50 available and a request of 50 no exception is thrown, while
            // 49.99 available throws.
            if (totalSaldoEmDinheiroDisponivel < valorEmReal)
                throw new Exception(RManagerLang.IsUsa(language)
                                                   ? "Ohh, no :( Unfortunately you do not have enough balance to redeem this coupon."
                                                   : "Desculpe, seu saldo é insuficiente para realizar este resgate. Tente outro prêmio");
        }

        /// <summary>
        /// The extension target is the minimum. Both bounds are inclusive, the minimum is checked
        /// first, and the messages are always in Portuguese. With min 10, max 500 and a request of
        /// 5, the first message shows the minimum formatted by ToString("N2") in the current
        /// culture. If min exceeds max, every request fails one of the two tests.
        /// </summary>
        public static void ValidarAprovacaoResgate(this decimal valorMinimo, decimal valorMaximo, decimal saldoSolicitado)
        {
            if (saldoSolicitado < valorMinimo) throw new Exception("Desculpe, o valor solicitado é inferior ao valor mínimo. O valor mínimo para resgate é de: R$ " + valorMinimo.ToString("N2"));
            if (saldoSolicitado > valorMaximo) throw new Exception("Desculpe, o valor solicitado é superior ao valor máximo. O valor máximo para resgate é de: R$ " + valorMaximo.ToString("N2"));
        }
    }

}
