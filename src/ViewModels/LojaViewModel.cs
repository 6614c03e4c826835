/*
 * Holds a store or user profile. It covers identity and company data, login fields, consent flags,
 * address with coordinates, contact numbers, group and segment links, branding and token strings.
 * The constructor sets Sex to Sexo.NaoInformado and Profile to Perfil.UsuarioFinal, so both enums
 * start with these named values rather than whatever value 0 maps to.
 */
using LordaVio.Shared.Packages.Common.Enums;
using System;
using static LordaVio.Shared.Packages.Common.Enums.SettingsEnum;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaViewModel : BaseViewModel
    {
        public LojaViewModel()
        {
            // Sexo is reachable unqualified through the using static of SettingsEnum, and Profile
            // uses the qualified name for the same enum container.
            Sex = Sexo.NaoInformado;
            Profile = SettingsEnum.Perfil.UsuarioFinal;
        }

        public string Type { get; set; }
        public string FirstName { get; set; }
        public string Lastname { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Nullable, so an unknown birth date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? BirthDate { get; set; }

        public string Username { get; set; }
        public string Password { get; set; }
        public string Document { get; set; }

        public string CompanyCnpj { get; set; }

        public bool FirstAccess { get; set; }

        public bool AcceptedRegulation { get; set; }

        public bool AcceptReceiveEmail { get; set; }

        public bool AcceptReceiveSms { get; set; }

        public SettingsEnum.Perfil Profile { get; set; }

        public SettingsEnum.Sexo Sex { get; set; }
        public string FcmToken { get; set; }

        public string Url { get; set; }
        public string Code { get; set; }
        public long TotalCustomer { get; set; }
        public string Address { get; set; }
        public string Number { get; set; }
        public string Complement { get; set; }
        public string City { get; set; }
        public string District { get; set; }
        public string ZipCode { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Nullable doubles, so a missing coordinate stays null rather than reading as 0.
        /// </summary>
        public double? Long { get; set; }
        public double? Lat { get; set; }
        public string Telephone { get; set; }
        public string Branch { get; set; }
        public string CellPhone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// PartnerGroupId is a non-nullable Guid that reads as Guid.Empty if unset, while the three
        /// links after it are optional.
        /// </summary>
        public Guid PartnerGroupId { get; set; }
        public Guid? MemberAffiliatesId { get; set; }
        public Guid? MemberFoundUsId { get; set; }
        public Guid? SegmentId { get; set; }
        public string JwtToken { get;  set; }
        public string BackgroundClient { get; set; }
        public string Color { get; set; }
        public bool InformValue { get;  set; }
        public bool CashBack { get; set; }
        public string Logo { get; set; }
        public string Nickname { get;  set; }
    }
}
