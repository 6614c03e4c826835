/*
 * Holds a Portuguese and English text pair for a store. The constructor sets the inherited Active
 * flag to true, so new instances start active.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LinguasViewModel : BaseViewModel
    {
        public LinguasViewModel()
        {
            this.Active = true;
        }

        public string Portugues { get; set; }

        public string Ingles { get; set; }

        public Guid StoreId { get; set; }
    }
}
