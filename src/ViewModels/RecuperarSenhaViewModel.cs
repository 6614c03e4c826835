/*
 * Holds one password request: the store, the email, a token, the current password, and a new
 * password with its confirmation.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class RecuperarSenhaViewModel
    {
        public Guid StoreId { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
        public string AccountManager { get; set; }
    }
}
