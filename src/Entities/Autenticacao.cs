/*
 * Plain data holder for an authentication result: token fields, the member and store the token
 * belongs to, and display and feature flags. It has no behaviour, so nothing here checks or links
 * its values.
 */
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class Autenticacao
    {
        public string AccessToken { get; set; }
        public string TokenType { get; set; }
        /// <summary>
        /// ExpiresIn and Expired are set independently; nothing in this class keeps the duration
        /// and the date consistent.
        /// </summary>
        public long ExpiresIn { get; set; }
        public DateTime Expired { get; set; }
        public string RefreshToken { get; set; }
        public Guid MemberId { get; set; }
        public Guid StoreId { get; set; }       
        public string Username { get; set; }
        public int ProfileId { get; set; }
        public string CompanyName { get; set; }
        public string Background { get; set; }
        public string BackgroundSecond { get; set; }
        public string Color { get; set; }
        public bool ReportValue { get; set; }
        public bool CashBack { get; set; }
        public bool FirstAccess { get; set; }
        public string Logo { get; set; }
        public string LogoImage { get; set; }
        /// <summary>
        /// GroupId and Internal are nullable, so "not set" stays distinct from an empty Guid or
        /// false.
        /// </summary>
        public Guid? GroupId { get; set; }
        public string Cnpj { get; set; }
        public bool PaymentOk { get; set; }
        public bool? Internal { get; set; }
    }
}
