/*
 * Mirrors the store information of the Tray partner model as a flat set of strings plus the logo
 * object, filled in one call from that model.
 */
using LordaVio.Shared.Data.Partners.Ecommerce.Tray.Models;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class TrayInfoViewModel
    {
        public string Id { get; set; }
        public string CompanyName { get; set; }
        public string Cnpj { get; set; }
        public string Email1 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string PhoneNumber1 { get; set; }
        public string PhoneNumber2 { get; set; }
        public string PhoneNumber3 { get; set; }
        public InfoLogoModels Logo { get; set; }

        /// <summary>
        /// Overwrites every property from info, including with nulls, so earlier values do not
        /// survive; a null info throws NullReferenceException at the first read.
        /// </summary>
        public void PreencherViewModel(InfoModels info)
        {
            Id = info.Id;
            CompanyName = info.CompanyName;
            Cnpj = info.Cnpj;
            Email1 = info.Email1;
            Address = info.Address;
            City = info.City;
            State = info.State;
            PostalCode = info.PostalCode;
            PhoneNumber1 = info.PhoneNumber1;
            PhoneNumber2 = info.PhoneNumber2;
            PhoneNumber3 = info.PhoneNumber3;
            Logo = info.Logo;
        }
    }
}
