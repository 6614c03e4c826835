/*
 * Carries a list of rescue ids with a store, a partner, a message and a single Approve flag. One
 * request therefore holds one decision for every listed id, plus the BaseViewModel defaults.
 */
using System;
using System.Collections.Generic;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AprovarReprovarResgateViewModel : BaseViewModel
    {
        public IList<Guid> RescuesIds { get; set; }
        public Guid StoreId { get; set; }
        public Guid PartnerId { get; set; }
        public string Message { get; set; }
        public Boolean Approve { get; set; }
    }
}
