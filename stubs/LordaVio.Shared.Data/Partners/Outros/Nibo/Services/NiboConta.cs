// Stand-in for the client of Nibo's API (no Nibo server here): the company's Nibo account, keyed by the token in "nibo_api_token".
using LordaVio.Shared.Data.Partners.Outros.Nibo.Models;
using System.Linq;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Services
{
    internal static class NiboConta
    {
        public static readonly ContaParceiro Conta = new ContaParceiro("Nibo", "nibo_api_token");

        /// <summary>Keeps a new schedule of this kind and answers its id.</summary>
        public static RecebimentoPagamentoModels Agendar<T>(string tipo, T lancamento)
        {
            var agendamento = Conta.Adicionar(tipo, new AgendamentoModels<T>
            {
                ScheduleId = PartnerStore.NextId().ToString(),
                Lancamento = lancamento
            });

            return new RecebimentoPagamentoModels { ScheduleId = agendamento.ScheduleId };
        }

        /// <summary>Settles a kept schedule of this kind; an unknown schedule is refused.</summary>
        public static RecebimentoPagamentoModels Baixar<T>(string tipo, ReceberLancamentoModels baixa)
        {
            var agendamento = Conta.Listar<AgendamentoModels<T>>(tipo).FirstOrDefault(x => x.ScheduleId == baixa.ScheduleId);
            if (agendamento == null)
            {
                return new RecebimentoPagamentoModels
                {
                    ScheduleId = baixa.ScheduleId,
                    Error = "ScheduleNotFound",
                    ErrorDescription = $"Agendamento {baixa.ScheduleId} não encontrado."
                };
            }

            agendamento.Baixa = baixa;
            return new RecebimentoPagamentoModels { ScheduleId = agendamento.ScheduleId };
        }
    }
}
