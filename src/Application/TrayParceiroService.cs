/*
 * Adapts the Tray auth service to view models. Login exchanges an authorization code for tokens
 * using consumer credentials read from environment variables. Obter fetches store information for
 * a code and API address. Neither method keeps state beyond the injected auth service.
 */
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Application
{
    public class TrayParceiroService : Interfaces.Application.ITrayParceiroService
    {
        private readonly Data.Partners.Ecommerce.Tray.Services.AuthService _authService;

        public TrayParceiroService(Data.Partners.Ecommerce.Tray.Services.AuthService authService)
        {
            _authService = authService;
        }

        public AuthTrayTokenViewModel Login(string apiAddress, string code)
        {
            // Consumer key and secret are read through RManager on each call and combined with the
            // caller's address and code.
            var model = new Data.Partners.Ecommerce.Tray.Models.ParameterAuthModels
            {
                ApiAddress = apiAddress,
                ConsumerKey = Packages.ResourceManager.RManager.GetEnvironmentVariable("consumer_key_tray_commerce"),
                ConsumerSecret = Packages.ResourceManager.RManager.GetEnvironmentVariable("consumer_secret_tray_commerce"),
                Code = code,
            };

            var result = _authService.Auth(model);

            // Fields are copied one to one, Message included, and no check is made on the auth
            // result before copying.
            return new AuthTrayTokenViewModel
            {
                Message = result.Message,
                AccessToken = result.AccessToken,
                ApiHost = result.ApiHost,
                DateActivated = result.DateActivated,
                DateExpirationAccessToken = result.DateExpirationAccessToken,
                RefreshToken = result.RefreshToken,
                DateExpirationRefreshToken = result.DateExpirationRefreshToken,
                StoreId = result.StoreId
            };
        }

        public TrayInfoViewModel Obter(string apiAddress, string code)
        {
            var result = _authService.AuthInfo(new Data.Partners.Ecommerce.Tray.Models.ParameterModels
            {
                ApiAddress = apiAddress,
                ParameterAuth = new Data.Partners.Ecommerce.Tray.Models.ParameterAuthModels(code: code, apiAddress: apiAddress)
            });

            // A null info result yields null rather than an empty view model, so callers must
            // check for it.
            if (result == null)
                return null;

            var viewModel = new TrayInfoViewModel();
            viewModel.PreencherViewModel(result);

            return viewModel;
        }
    }
}
