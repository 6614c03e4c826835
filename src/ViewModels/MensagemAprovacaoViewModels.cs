/*
 * Pairs an optional StoreId with a message string on BaseViewModel.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MensagemAprovacaoViewModels : BaseViewModel
    {
        public Guid? StoreId { get; set; }
        public string Message { get; set; }
    }
}
