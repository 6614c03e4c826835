/*
 * Holds one store's integration settings as a flat set of settable properties. These cover
 * connection credentials and domain details, scoring choices, catalog and coupon registration
 * switches, import options and sales figures. No value is checked or derived inside the type, and
 * the shared members come from BaseViewModel.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class IntegracaoViewModel : BaseViewModel
    {
        public string SecurityKey { get; set; }
        /// <summary>
        /// Non-nullable Guid, so it reads as Guid.Empty until it is assigned.
        /// </summary>
        public Guid GroupPartnerId { get; set; }
        public string ApiKey { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public string PunctuateType { get; set; }
        public string SubdomainPartner { get; set; }
        public bool Production { get; set; }
        /// <summary>
        /// Nullable, so it stays null when no date is supplied.
        /// </summary>
        public DateTime? DateStartSale { get; set; }
        public bool RegisterCatalog { get; set; }
        public string ProductsToRegister { get; set; }
        public bool Gift { get; set; }
        public string XmlProduct { get; set; }
        /// <summary>
        /// An int, so it holds only whole numbers: 10 fits, but 10.5 cannot be stored.
        /// </summary>
        public int Percent { get; set; }
        public string StatusGeneratePoints { get; set; }
        public string SituationGeneratePoints { get; set; }
        public bool Sales { get; set; }
        public bool Customers { get; set; }
        public long TotalCustomer { get; set; }
        public bool AuthSso { get; set; }
        /// <summary>
        /// These four are decimals, which keep base-ten amounts such as 19.90 exact in a way double
        /// does not.
        /// </summary>
        public decimal AverageTicket { get; set; }
        public decimal ValueProductMoreSold { get; set; }
        public decimal ValueProductLessSold { get; set; }
        public decimal MediaOrValueCalculatePoints { get; set; }
        public bool RegisterCouponsDiscountCatalog { get; set; }
        public bool RegisterRealCouponsCatalog { get; set; }
        public Guid StoreId { get; set; }
        public string RegistrationLink { get; set; }
        public bool ImportFromApi { get; set; }
        public string ImportationType { get; set; }
        /// <summary>
        /// A bare int; this type sets no unit or range for it.
        /// </summary>
        public int TimeToScore { get; set; }
        /// <summary>
        /// Each of these flags is independent, and the type enforces no ordering or exclusion
        /// between them.
        /// </summary>
        public bool Level { get; set; }
        public bool Indicator { get; set; }
        public bool Order { get; set; }
        public bool Welcome { get; set; }
        public bool PointsBalance { get; set; }
        public bool ManualRescue { get; set; }
        public bool Birthday { get; set; }
        public string Query { get; set; }
    }
}
