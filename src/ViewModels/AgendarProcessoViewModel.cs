/*
 * Asks for a named process to run for one store at a given date, and inherits the BaseViewModel
 * defaults.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AgendarProcessoViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string Process { get; set; }
        public DateTime SchedulingDate { get; set; }
    }
}
