// Stand-in for the client of Agendor's API (no Agendor server here): the company's Agendor account, keyed by the token in "agendor_token".
namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    internal static class AgendorConta
    {
        public static readonly ContaParceiro Conta = new ContaParceiro("Agendor", "agendor_token");
    }
}
