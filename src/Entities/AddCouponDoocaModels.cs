/*
 * Holds the input for adding a coupon: a document, description, product id, decimal value and
 * store Guid, on top of the shared base fields.
 */
using System;

namespace LordaVio.Shared.Domain.Entities
{
    public class AddCouponDoocaModels : BaseSqlServer
    {
        public string Document { get; set; }
        public string Description { get; set; }
        public string ProductId { get; set; }
        public decimal Value { get; set; }
        public Guid StoreId { get; set; }
    }
}
