/*
 * Carries Vindi plan data in camelCase JSON. PlanoAddVindiViewModel receives a new plan; its
 * Preencher copies fields from another instance into this one and builds PlanAdd, the
 * PlanoAddVindiModel form, with a single plan item for the product and a fixed billing trigger
 * type. PlanoVindiViewModel describes an existing plan together with its product, item and price,
 * and ProdutoAddViewModel declares no members.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class PlanoAddVindiViewModel
    {
        [JsonProperty(PropertyName = "productId")]
        public long ProductId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "interval")]
        public string Interval { get; set; }

        [JsonProperty(PropertyName = "intervalCount")]
        public int IntervalCount { get; set; }

        [JsonProperty(PropertyName = "billingTriggerDay")]
        public int? BillingTriggerDay { get; set; }

        [JsonProperty(PropertyName = "billingCycles")]
        public int? BillingCycles { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "intervalType")]
        public string IntervalType { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "installments")]
        public int Installments { get; set; }

        [JsonProperty(PropertyName = "invoiceSplit")]
        public bool InvoiceSplit { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Excluded from JSON and null until Preencher runs.
        /// </summary>
        [JsonIgnore]
        public PlanoAddVindiModel PlanAdd { get; set; }

        /// <summary>
        /// plano.Name.ToUpper() throws when plano.Name is null. ProductId and IntervalType are read
        /// from plano but are not copied onto this.
        /// </summary>
        public void Preencher(PlanoAddVindiViewModel plano)
        {

            this.Code = plano.Code;
            // Both Name and Description come from plano.Name in upper case, so any Description
            // sent in plano is discarded.
            this.Name = plano.Name.ToUpper();
            this.Description = plano.Name.ToUpper();
            // Interval takes plano.IntervalType, so an Interval value sent in plano is ignored.
            this.Interval = plano.IntervalType;
            this.Status = plano.Status;
            this.Installments = plano.Installments;
            this.BillingCycles = plano.BillingCycles;
            this.IntervalCount = plano.IntervalCount;
            this.BillingTriggerDay = plano.BillingTriggerDay;
            this.InvoiceSplit = plano.InvoiceSplit;

            // Built from the fields just set on this, with BillingTriggerType always
            // beginning_of_period. Interval reads this.IntervalType, which Preencher does not
            // copy, so it holds whatever this already had; with model.Preencher(model), that is
            // the incoming IntervalType.
            PlanAdd = new PlanoAddVindiModel()
            {
                Code = Code,
                Name = Name.ToUpper(),
                Description = Name.ToUpper(),
                Interval = IntervalType,
                Status = Status,
                Installments = Installments,
                BillingCycles = BillingCycles,
                IntervalCount = IntervalCount,
                BillingTriggerDay = BillingTriggerDay,
                BillingTriggerType = "beginning_of_period",
                InvoiceSplit = InvoiceSplit,
                Metadata = "",
                PlanItems = new List<PlanItemPlanoAddVindiModel>()
                    {
                        new PlanItemPlanoAddVindiModel()
                        {                         
                            // The one plan item: ProductId comes straight from plano and Cycles is
                            // left null.
                            ProductId = plano.ProductId,
                            Cycles = null   
                        }
                    }
            };

        }
    }

    /// <summary>
    /// Describes an existing plan. IntervalCount is long here but int on the add model, and
    /// ProductId, ItemId and Price are nullable, so they can be absent.
    /// </summary>
    public class PlanoVindiViewModel
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "interval")]
        public string Interval { get; set; }

        [JsonProperty(PropertyName = "intervalCount")]
        public long IntervalCount { get; set; }

        [JsonProperty(PropertyName = "intervalName")]
        public string IntervalName { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "productId")]
        public long? ProductId { get; set; }

        [JsonProperty(PropertyName = "productName")]
        public string ProductName { get; set; }

        [JsonProperty(PropertyName = "productCode")]
        public string ProductCode { get; set; }

        [JsonProperty(PropertyName = "productStatus")]
        public string ProductStatus { get; set; }

        [JsonProperty(PropertyName = "itemId")]
        public long? ItemId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "price")]
        public decimal? Price { get; set; }


    }

    /// <summary>
    /// Declares no members, so it serializes as an empty JSON object.
    /// </summary>
    public class ProdutoAddViewModel
    {

    }
}
