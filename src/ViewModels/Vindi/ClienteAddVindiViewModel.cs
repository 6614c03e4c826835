/*
 * Takes customer data for Vindi and normalizes it. Preencher copies and reformats the fields of a
 * source instance into this one, then builds ClientAdd, the Vindi customer model with one address
 * and one phone. After the customer exists remotely, PreencherIds copies the returned customer and
 * phone ids into ClientAdd. Callers must therefore run Preencher before PreencherIds.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using LordaVio.Shared.Packages.Common.Enums;
using LordaVio.Shared.Packages.Common.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class ClienteAddVindiViewModel
    {
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("application")]
        public SettingsEnum.App Application { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// Unlike the other properties, this JSON name is capitalized, so clients must send "Cnpj"
        /// exactly.
        /// </summary>
        [JsonProperty("Cnpj")]
        public string Cnpj { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("notes")]
        public string Notes { get; set; }
        [JsonProperty("street")]
        public string Street { get; set; }
        [JsonProperty("number")]
        public string Number { get; set; }
        [JsonProperty("complement")]
        public string Complement { get; set; }
        [JsonProperty("zipCode")]
        public string Zipcode { get; set; }
        [JsonProperty("neighborhood")]
        public string Neighborhood { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("phoneType")]
        public string PhoneType { get; set; }

        /// <summary>
        /// Built by Preencher and excluded from JSON, so it is never read from or written to a
        /// request body.
        /// </summary>
        [JsonIgnore]
        public ClienteAddVindiModel ClientAdd { get; set; }

        /// <summary>
        /// Address, name and notes are upper-cased and e-mail lower-cased. Only the first six
        /// fields tolerate a null cliente; from Zipcode on, cliente is dereferenced directly, so a
        /// null argument throws there.
        /// </summary>
        public void Preencher(ClienteAddVindiViewModel cliente)
        {
            Complement = cliente?.Complement?.ToUpper();
            Number = cliente?.Number?.ToUpper();
            City = cliente?.City?.ToUpper();
            Neighborhood = cliente?.Neighborhood?.ToUpper();
            State = cliente?.State?.ToUpper();
            Street = cliente?.Street?.ToUpper();
            // Zipcode, Cnpj and Phone are all passed through ToReplaceCpfCnpj.
            Zipcode = cliente.Zipcode.ToReplaceCpfCnpj();
            Name = cliente.Name?.ToUpper();
            Email = cliente.Email?.ToLower();
            Cnpj = cliente.Cnpj?.ToReplaceCpfCnpj();
            Code = cliente.Code;
            Notes = cliente.Notes?.ToUpper();
            Application = cliente.Application;
            // "55" is prefixed to whatever ToReplaceCpfCnpj returns for the phone.
            Phone = $"55{cliente.Phone.ToReplaceCpfCnpj()}";
            // A null or blank PhoneType becomes "mobile"; anything else is lower-cased, so
            // "Mobile" gives "mobile".
            PhoneType = string.IsNullOrWhiteSpace(cliente.PhoneType) ? "mobile" : cliente.PhoneType?.ToLower();
            // Built from this instance's already normalized values, not from cliente. Id comes
            // from this.Id, which Preencher never assigns. Country is fixed to "BR", and the phone
            // list always has exactly one entry.
            ClientAdd = new ClienteAddVindiModel
            {
                Id = Id,
                Code = Code,
                Email = Email,
                Name = Name,
                RegistryCode = Cnpj,
                Notes = Notes,
                Address = new AddressClienteAddVindiModel
                {
                    AdditionalDetails = Complement,
                    Number = Number,
                    City = City,
                    Neighborhood = Neighborhood,
                    State = State,
                    Country = "BR",
                    Zipcode = Zipcode,
                    Street = Street
                },
                Phones = new List<PhoneClienteAddVindiModel>
                {
                    new PhoneClienteAddVindiModel
                    {
                        PhoneType = PhoneType,
                        Number = Phone
                    }
                }
            };
        }

        /// <summary>
        /// ClientAdd must already exist, and cliente.Phones must hold at least one entry; otherwise
        /// FirstOrDefault returns null and the assignment throws.
        /// </summary>
        public void PreencherIds(CustomerClienteVindiModel cliente)
        {
            ClientAdd.Id = cliente.Id;
            // Pairs first phone with first phone, which relies on Preencher creating a single
            // phone.
            ClientAdd.Phones.FirstOrDefault().Id = cliente.Phones.FirstOrDefault().Id;
        }
    }
}
