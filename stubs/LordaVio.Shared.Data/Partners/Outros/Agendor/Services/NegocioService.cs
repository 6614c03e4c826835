// Stand-in for the client of Agendor's API (no Agendor server here): keeps the account's deals in PartnerStore.
using LordaVio.Shared.Data.Partners.Outros.Agendor.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Agendor.Services
{
    public class NegocioService
    {
        public NegocioResultadoModel Adicionar(string organizacaoId, NegocioAdicionarModel data)
        {
            var negocio = AgendorConta.Conta.Adicionar("deals", new NegocioModel
            {
                Id = PartnerStore.NextId(),
                Title = data.Title,
                Organization = long.Parse(organizacaoId)
            });

            return new NegocioResultadoModel { Data = negocio };
        }
    }
}
