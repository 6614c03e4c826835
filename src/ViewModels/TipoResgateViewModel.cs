/*
 * Holds everything one redemption step works with: the points-engine request and its view model,
 * the balance result, the prize, its coupon log, the member and a set of type flags. It also
 * carries a service reference next to the data, so callers can pass one object around. The class
 * has no logic of its own.
 */
using LordaVio.Shared.Domain.Entities.PostgreSql;
using LordaVio.Shared.Domain.Interfaces.Application;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class TipoResgateViewModel
    {
        /// <summary>
        /// Only Tipo and Request start as new objects; every other reference property stays null
        /// until a caller sets it.
        /// </summary>
        public TipoResgateViewModel()
        {
            Tipo = new TipoResgateTipoViewModel();
            Request = new MotorDePontoPostgreSql();
        }

        public MotorDePontoPostgreSql Request { get; set; }
        public MotorDePontoViewModel MotorDePonto { get; set; }
        public MotorDePontoResultPostgreSql Saldo { get; set; }
        public PremioPostgreSql Premio { get; set; }
        public PremioCupomLogViewModel PremioCupomLog { get; set; }
        public MembroClientePostgreSql Membro { get; set; }
        public TipoResgateTipoViewModel Tipo { get; set; }
        public bool IsAddCouponLog { get; set; }
        public IMotorDePontoTipoResgateService MotorDePontoTipoResgateService { get; set; }
    }

    /// <summary>
    /// Six independent flags; nothing here keeps them exclusive, so more than one can be true at
    /// once.
    /// </summary>
    public class TipoResgateTipoViewModel
    {
        public bool IsCashback { get; set; }
        public bool IsFixed { get; set; }
        public bool IsDiscount { get; set; }
        public bool IsShipping { get; set; }
        public bool IsManualProduct { get; set; }
        public bool IsProduct { get; set; }
    }
}
