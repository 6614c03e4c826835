// Stand-in for the client of Nibo's API (no Nibo server here): keeps the account's receivable schedules in PartnerStore (kind "receivables").
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Services
{
    public class RecebimentoService
    {
        private const string Tipo = "receivables";

        public RecebimentoPagamentoModels Adicionar(RecebimentoAddModels model)
        {
            return NiboConta.Agendar(Tipo, model);
        }

        public RecebimentoPagamentoModels Receber(ReceberLancamentoModels model)
        {
            return NiboConta.Baixar<RecebimentoAddModels>(Tipo, model);
        }
    }
}
