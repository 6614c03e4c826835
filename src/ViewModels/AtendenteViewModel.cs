/*
 * Carries an attendant's store, login email, name and password-change fields, plus a device token
 * and a menu string.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AtendenteViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The three password fields are plain strings, and nothing in this class checks that they
        /// match.
        /// </summary>
        public string Password { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }

        public string FcmToken { get; set; }
        public string Menu { get; set; }
    }
}
