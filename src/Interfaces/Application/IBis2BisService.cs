/*
 * Declares two calls against an external API addressed by url, username and apiKey: a long
 * customer total and a bool check.
 */
namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IBis2BisService
    {
        long ListarTotalClientes(string url, string username, string apiKey);
        /// <summary>
        /// limit and offset default to 20 and 0, so the usual call passes only the three connection
        /// values.
        /// </summary>
        bool ValidApi(string url, string username, string apiKey, int limit = 20, int offset = 0);
    }
}
