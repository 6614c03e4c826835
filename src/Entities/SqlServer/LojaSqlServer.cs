/*
 * Carries the data for registering a store account and fills it from a TrayInfoViewModel. The
 * constructor stamps DateRegister. PreencherObjeto then sets fixed defaults, a generated password,
 * a new Id and ids from Settings before copying company and contact data from the view model.
 * Calling it again issues a new Id and password.
 */
using LordaVio.Shared.Domain.ViewModels;
using LordaVio.Shared.Packages.Common.Configurations;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using System;

namespace LordaVio.Shared.Domain.Entities.SqlServer
{
    public class LojaRequest
    {
        /// <summary>
        /// DateRegister is taken from Util.DataHoraBrasilia when the object is built, not when
        /// PreencherObjeto runs.
        /// </summary>
        public LojaRequest()
        {
            DateRegister = Util.DataHoraBrasilia;
        }

        public Guid Id { get; set; }

        public string FirstName { get; set; }

        public bool Active { get; set; }

        public string Lastname { get; set; }

        public string CompanyName { get; set; }

        public DateTime? BirthDate { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Document { get; set; }

        public string CompanyCnpj { get; set; }

        public bool FirstAccess { get; set; }

        public bool AcceptedRegulation { get; set; }

        public bool AcceptReceiveEmail { get; set; }

        public bool AcceptReceiveSms { get; set; }

        public int Sex { get; set; }

        public string Address { get; set; }

        public string Number { get; set; }

        public string Complement { get; set; }

        public string City { get; set; }

        public string District { get; set; }

        public string ZipCode { get; set; }

        public string State { get; set; }

        public string Branch { get; set; }

        public string Telephone { get; set; }

        public string CellPhone { get; set; }

        public string Email { get; set; }

        public string AccountManager { get; set; }

        public Guid? PartnerGroupId { get; set; }

        public Guid? MemberAffiliatesId { get; set; }

        public Guid? MemberFoundUsId { get; set; }

        public Guid? SegmentId { get; set; }

        public string Logo { get; set; }

        public string Extension { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmNewPassword { get; set; }

        public string Type { get; set; }

        public long TotalClient { get; set; }

        public string FcmToken { get; set; }

        public string SecretKey { get; set; }

        public string Url { get; set; }

        public string Subdominio { get; set; }
        
        public string ProductXml { get; set; }

        public string OrderStatus { get; set; }

        public int App { get; set; }

        public string Code { get; set; }

        public string Nickname { get; set; }

        public DateTime DateRegister { get; set; }

        public DateTime? DataChange { get; set; }

        public string AnswerChange { get; set; }

        /// <summary>
        /// Requires a non-null viewModel with a non-null Logo, because viewModel.Logo.Https is
        /// dereferenced without a check. Type, Url, Subdominio, ProductXml, OrderStatus, Code and
        /// FcmToken are never assigned here and keep their prior values.
        /// </summary>
        public void PreencherObjeto(TrayInfoViewModel viewModel)
        {
            // One generated value feeds Password, ConfirmNewPassword and NewPassword, so all three
            // match. Password must be assigned before the copies are taken.
            Password = Util.CreatePassword(8);
            ConfirmNewPassword = Password;
            Id = Guid.NewGuid();
            AcceptedRegulation = true;
            AcceptReceiveEmail = true;
            Active = true;
            AcceptReceiveSms = false;
            FirstAccess = true;
            App = 1;
            // BirthDate is set to the current Util.DataHoraBrasilia value, not to anything from
            // the view model.
            BirthDate = Util.DataHoraBrasilia;
            Complement = "N/A";
            District = "N/A";
            Number = "N/A";
            MemberAffiliatesId = Settings.MembroFilialId;
            MemberFoundUsId = Settings.MembroNosEncontrouId;
            Document = RandomizerHelper.RandomCpf();
            SegmentId = Settings.SegmentoIdOutros;
            // Sex is stored as the int value of SettingsEnum.Sexo.Others, whereas Membro keeps the
            // enum type itself.
            Sex = (int)SettingsEnum.Sexo.Others;
            PartnerGroupId = Settings.GrupoParceiroTrayId;

            // Joins the view model's Id and CompanyName with a space: Id "123" and CompanyName
            // "Acme Store" give "123 Acme Store". The same Id also becomes SecretKey.
            AccountManager = viewModel.Id + " " + viewModel.CompanyName;
            Address = viewModel.Address;
            Branch = viewModel.PhoneNumber3;
            CellPhone = viewModel.PhoneNumber1;
            City = viewModel.City;
            CompanyCnpj = viewModel.Cnpj;
            CompanyName = viewModel.CompanyName;
            Email = viewModel.Email1.ToLowerCase();
            FirstName = Util.GetFirstName(viewModel.CompanyName);
            Lastname = Util.GetAllLastName(viewModel.CompanyName);
            Logo = viewModel.Logo.Https;
            NewPassword = Password;
            // Replaces every space in the lowercased company name with a hyphen, so "acme store"
            // becomes "acme-store". The ?. yields null instead of throwing if ToLowerCase returns
            // null.
            Nickname = viewModel.CompanyName.ToLowerCase()?.Replace(" ", "-");
            State = viewModel.State;
            Telephone = viewModel.PhoneNumber2;
            TotalClient = 0;
            // Username and Email both come from Email1, so the login equals the contact address.
            Username = viewModel.Email1.ToLowerCase();
            ZipCode = viewModel.PostalCode;
            SecretKey = viewModel.Id;
        }
    }
}
