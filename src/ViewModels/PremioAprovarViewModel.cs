/*
 * Carries an award approval request for a store, document and partner; Approved and PreApproved
 * are nullable, so either can stay unset.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioAprovarViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        
        public Guid AwardId { get; set; }

        public string Document { get; set; }

        public bool? Approved { get; set; }

        public bool? PreApproved { get; set; }
        
        public Guid PartnerId { get; set; }
    }
}
