// Stand-in for the models of Nibo's API (no Nibo server here): receivable and payable schedules, and their settlement.
using System;

namespace LordaVio.Shared.Data.Partners.Outros.Nibo.Models
{
    public class RecebimentoAddModels
    {
        public string Description { get; set; }
        public string Reference { get; set; }
        public string StakeholderId { get; set; }
        public decimal Value { get; set; }
        public decimal PaidValue { get; set; }
        public DateTime ScheduleDate { get; set; }
        public DateTime DueDate { get; set; }
    }

    public class PagamentoAddModels
    {
        public string Description { get; set; }
        public string Reference { get; set; }
        public string StakeholderId { get; set; }
        public string CategoryId { get; set; }
        public decimal Value { get; set; }
        public decimal PaidValue { get; set; }
        public DateTime ScheduleDate { get; set; }
        public DateTime DueDate { get; set; }
    }

    public class ReceberLancamentoModels
    {
        public string AccountId { get; set; }
        public string Identifier { get; set; }
        public decimal Value { get; set; }
        public string PayingType { get; set; }
        public string ScheduleId { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string Date { get; set; }
    }

    public class RecebimentoPagamentoModels
    {
        public string ScheduleId { get; set; }
        public string Error { get; set; }
        public string ErrorDescription { get; set; }
    }

    /// <summary>A schedule as the account keeps it: its id, what was scheduled, and its settlement once made.</summary>
    public class AgendamentoModels<T>
    {
        public string ScheduleId { get; set; }
        public T Lancamento { get; set; }
        public ReceberLancamentoModels Baixa { get; set; }
    }
}
