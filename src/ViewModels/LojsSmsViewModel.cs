using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    /// <summary>
    /// Sent is a non-nullable bool, so an unset value reads as false.
    /// </summary>
    public class LojsSmsViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public bool Sent { get; set; }
    }
}
