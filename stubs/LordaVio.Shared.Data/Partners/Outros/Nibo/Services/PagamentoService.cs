// Stand-in for the client of Nibo's API (no Nibo server here): keeps the account's payable schedules in PartnerStore (kind "payables").
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Services
{
    public class PagamentoService
    {
        private const string Tipo = "payables";

        public RecebimentoPagamentoModels Adicionar(PagamentoAddModels model)
        {
            return NiboConta.Agendar(Tipo, model);
        }

        public RecebimentoPagamentoModels Pagar(ReceberLancamentoModels model)
        {
            return NiboConta.Baixar<PagamentoAddModels>(Tipo, model);
        }
    }
}
