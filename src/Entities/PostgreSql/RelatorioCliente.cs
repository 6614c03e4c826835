/*
 * Maps a row of the public.relatoriocliente table to a flat customer report record that also
 * serializes to JSON. The record combines profile, contact, address, company, points and timing
 * fields in one class. It adds only auto-properties to BasePostgreSql and has no behaviour, so
 * values such as TotalPoints or Age are stored here and not computed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.Entities.PostgreSql
{
    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema names the table and
    /// schema for mappers that honor it. The JsonProperty attributes affect only JSON
    /// serialization, not column names.
    /// </summary>
    [Table("relatoriocliente", Schema = "public")]
    public class RelatorioCliente : BasePostgreSql
    {
        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [JsonProperty("LastName")]
        public string LastName { get; set; }

        [JsonProperty("Link")]
        public string Link { get; set; }

        /// <summary>
        /// Birth is a non-nullable DateTime, so a missing JSON key leaves it at DateTime.MinValue
        /// rather than null. BirthDescription is a separate string and is not derived from Birth
        /// here.
        /// </summary>
        [JsonProperty("Birth")]
        public DateTime Birth { get; set; }

        [JsonProperty("BirthDescription")]
        public string BirthDescription { get; set; }

        [JsonProperty("Username")]
        public string Username { get; set; }

        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("Document")]
        public string Document { get; set; }

        [JsonProperty("FirstAccess")]
        public bool FirstAccess { get; set; }

        [JsonProperty("AcceptRegulation")]
        public bool AcceptRegulation { get; set; }

        [JsonProperty("AcceptReceiveEmail")]
        public bool AcceptReceiveEmail { get; set; }

        [JsonProperty("AcceptReceiveSms")]
        public bool AcceptReceiveSms { get; set; }

        [JsonProperty("ProfileId")]
        public int ProfileId { get; set; }

        [JsonProperty("ProfileDescription")]
        public string ProfileDescription { get; set; }

        [JsonProperty("SexId")]
        public int SexId { get; set; }

        [JsonProperty("SexDescription")]
        public string SexDescription { get; set; }

        [JsonProperty("FcmToken")]
        public string FcmToken { get; set; }

        [JsonProperty("Photo")]
        public string Photo { get; set; }

        [JsonProperty("UrlPhoto")]
        public string UrlPhoto { get; set; }

        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("Buyer")]
        public bool Buyer { get; set; }

        [JsonProperty("ChangePdv")]
        public bool ChangePdv { get; set; }

        [JsonProperty("Email")]
        public string Email { get; set; }

        [JsonProperty("CellPhone")]
        public string CellPhone { get; set; }

        [JsonProperty("CellPhoneWhats")]
        public string CellPhoneWhats { get; set; }

        [JsonProperty("Telephone")]
        public string Telephone { get; set; }

        [JsonProperty("Address")]
        public string Address { get; set; }

        [JsonProperty("Number")]
        public string Number { get; set; }

        [JsonProperty("Complement")]
        public string Complement { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("District")]
        public string District { get; set; }

        [JsonProperty("ZipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("State")]
        public string State { get; set; }

        [JsonProperty("Latitude")]
        public string Latitude { get; set; }

        [JsonProperty("Longitude")]
        public string Longitude { get; set; }

        [JsonProperty("CompleteRegistration")]
        public bool CompleteRegistration { get; set; }

        [JsonProperty("PercentageCompany")]
        public decimal PercentageCompany { get; set; }

        /// <summary>
        /// These Guid ids default to Guid.Empty when absent, never null, so an unset id can only be
        /// spotted by comparing against Guid.Empty.
        /// </summary>
        [JsonProperty("MemberAffiliatesId")]
        public Guid MemberAffiliatesId { get; set; }

        [JsonProperty("MemberFoundUsId")]
        public Guid MemberFoundUsId { get; set; }

        [JsonProperty("StoreId")]
        public Guid StoreId { get; set; }

        [JsonProperty("CompanyCnpj")]
        public string CompanyCnpj { get; set; }

        [JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        [JsonProperty("Image")]
        public string Image { get; set; }
        
        [JsonProperty("Years")]
        public int Years { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Redemption")]
        public decimal Redemption { get; set; }

        [JsonProperty("Points")]
        public decimal Points { get; set; }

        [JsonProperty("TotalPoints")]
        public decimal TotalPoints { get; set; }
        
        [JsonProperty("PointsName")]
        public string PointsName { get; set; }
        
        /// <summary>
        /// TotalClient and TotalRegistros are both long and carried on each record. This class only
        /// stores them and does not count anything.
        /// </summary>
        [JsonProperty("TotalClient")]
        public long TotalClient { get; set; }
        
        [JsonProperty("TotalRegistros")]
        public long TotalRegistros { get; set; }
        
        /// <summary>
        /// The JSON key is spelled LastuUpdatedDate, exactly like the property. The attribute
        /// string must stay as it is for existing payloads to map, and this value is distinct from
        /// LastUpdatedDateReport below.
        /// </summary>
        [JsonProperty("LastuUpdatedDate")]
        public DateTime LastuUpdatedDate { get; set; }
        
        [JsonProperty("LastUpdatedDateReport")]
        public DateTime LastUpdatedDateReport { get; set; }
        
        [JsonProperty("MemberId")]
        public Guid MemberId { get; set; }
        
        /// <summary>
        /// Days, Age, Years and RegistrationTime are plain stored numbers. Nothing in this class
        /// derives any of them from Birth or from one another, and RegistrationTime is a long with
        /// no unit stated.
        /// </summary>
        [JsonProperty("Days")]
        public int Days { get; set; }
        
        [JsonProperty("Age")]
        public int Age { get; set; }
        
        [JsonProperty("RegistrationTime")]
        public long RegistrationTime { get; set; }
    }
}
