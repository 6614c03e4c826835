/*
 * Defines one level for a store. It holds an int Level, decimal Points, a name and short message
 * each with a Usa variant, and an email title and message.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaNivelViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }
        public string EmailTitle { get; set; }
        public string EmailMessage { get; set; }
        public int Level { get; set; }
        public decimal Points { get; set; }
        public string Name { get; set; }
        public string NameUsa { get;  set; }
        public string ShortMessage { get; set; }
        public string ShortMessageUsa { get;  set; }
    }
}
