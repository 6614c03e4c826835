/*
 * Pairs a store and document with messages and an optional level held in the nested
 * ConfiguracaoNivelMembroViewModel. The Order, descriptions and Points of that nested object
 * describe one level, and it stays null unless assigned.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class NivelMembroViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }

        public string Document { get; set; }

        public string Message { get; set; }

        public string MessageUsa { get; set; }

        public ConfiguracaoNivelMembroViewModel Level { get; set; }
    }

    public class ConfiguracaoNivelMembroViewModel
    {
        public int Order { get; set; }

        public string Description { get; set; }

        public string DescriptionUsa { get; set; }

        public decimal Points { get; set; }
    }
}
