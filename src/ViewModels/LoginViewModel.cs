/*
 * Carries login input. StoreId is a string here rather than a Guid, and App is a plain int.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class LoginViewModel
    {
        public string StoreId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int App { get; set; }
    }
}
