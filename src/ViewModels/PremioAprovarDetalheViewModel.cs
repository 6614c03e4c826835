/*
 * Carries one decision on an award approval; Aproved is nullable, so null stands apart from true
 * and false.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class PremioAprovarDetalheViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }

        public Guid AwardId { get; set; }

        public Guid AwardAproveId { get; set; }

        public string Message { get; set; }

        public bool? Aproved { get; set; }
    }
}
