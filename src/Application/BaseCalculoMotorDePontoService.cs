/*
 * Point and cash arithmetic shared by point-engine services: plain points, points with a higher
 * rate above a cutoff, and the cash value of points.
 */
using LordaVio.Shared.Domain.ViewModels;
using System;

namespace LordaVio.Shared.Domain.Application
{
    public abstract class BaseCalculoMotorDePontoService : BaseService
    {
        protected decimal CalcularPontosNormais(MotorDePontoViewModel obj)
        {
            // Points are awarded per whole block of ValorReal and then floored: RealValue 25,
            // ValorReal 10 and ValorPonto 1 give 2. A zero ValorReal throws DivideByZeroException.
            return Math.Round(Math.Floor((obj.RealValue / obj.Settings.ValorReal) * obj.Settings.ValorPonto), 2);
        }

        protected decimal CalcularPontosEmDobro(MotorDePontoViewModel obj)
        {
            if (obj.RealValue <= obj.Settings.ValorRealAcimaComDobro)
                return Math.Round(Math.Floor((obj.RealValue / obj.Settings.ValorReal) * obj.Settings.ValorPonto), 2);

            // Above the cutoff the value is split, and RealValue minus acimaDobro equals the
            // cutoff. With RealValue 150, cutoff 100, ValorReal 1, ValorPonto 1 and
            // ValorPontoAcimaComDobro 2, the 50 above gives 100 and the 100 below gives 100, for
            // 200 in total.
            var acimaDobro = obj.RealValue - obj.Settings.ValorRealAcimaComDobro;

            var calculoAcimaValorCorte = Math.Floor(acimaDobro * obj.Settings.ValorPontoAcimaComDobro);

            var calculoAbaixoValorCorte = Math.Floor(((obj.RealValue - acimaDobro) / obj.Settings.ValorReal) * obj.Settings.ValorPonto);

            return Math.Round(calculoAcimaValorCorte + calculoAbaixoValorCorte, 2);
        }

        public decimal CalcularValorEmDinheiro(decimal porcentagemDeConversao, decimal pontos)
        {
            // porcentagemDeConversao is a percent: 250 points at 10 gives 25.00.
            return Math.Round((pontos * (porcentagemDeConversao / 100)), 2);
        }
    }
}
