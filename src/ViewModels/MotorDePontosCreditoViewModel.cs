/*
 * Holds one credit entry: partner and store Guids, a key, document, Credit and Points amounts,
 * Credited and Reversed flags, a note and a scoring type. Credit and Points are set separately,
 * with no conversion between them.
 */
using System;
using LordaVio.Shared.Packages.Common.Enums;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontosCreditoViewModel : BaseViewModel
    {
        public Guid Partner { get; set; }

        public Guid StoreId { get; set; }

        public string Key { get; set; }

        public decimal Credit { get; set; }

        public bool Credited { get; set; }

        public string Document { get; set; }

        public decimal Points { get; set; }

        public bool Reversed { get; set; }

        public string Note { get; set; }

        public SettingsEnum.TipoPontucacao Type { get; set; }
    }
}
