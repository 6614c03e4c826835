/*
 * Links a store and a partner to a script id and its script text.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaScriptViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public Guid PartnerId { get; set; }
        public string ScriptId { get; set; }
        public string Script { get; set; }
    }
}
