/*
 * Holds one row of a points report as settable properties on top of BaseViewModel: store and
 * document identifiers, point and value amounts, and optional award, other and order references.
 * Status, type, partner and sale location are stored as plain strings rather than enums, so no
 * value is checked here.
 */
#region

using System;

#endregion

namespace LordaVio.Shared.Domain.ViewModels
{
    public class MotorDePontoRelatorioViewModel : BaseViewModel
    {
        public Guid StoreId { get; set; }

        public string Document { get; set; }

        public string Email { get; set; }

        public Guid? AwardId { get; set; }

        public Guid? OtherId { get; set; }

        public decimal Points { get; set; }

        public decimal AmountConvertedIntoReais { get; set; }

        public decimal RealValue { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public string Partner { get; set; }

        public string ShopForSale { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public bool Approved { get; set; }

        public string OrderId { get; set; }

        public DateTime? OrderDate { get; set; }
    }
}
