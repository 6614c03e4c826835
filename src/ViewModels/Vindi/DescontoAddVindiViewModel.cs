/*
 * Takes discount data for Vindi and builds, through Preencher, the matching DescontoAddVindiModel.
 */
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class DescontoAddVindiViewModel
    {
        [JsonProperty("productItemId")]
        public long ProductItemId { get; set; }
        [JsonProperty("discountType")]
        public string DiscountType { get; set; }
        /// <summary>
        /// Percentage and Amount are both carried, and nothing here chooses between them by
        /// DiscountType.
        /// </summary>
        [JsonProperty("percentage")]
        public decimal Percentage { get; set; }
        [JsonProperty("amount")]
        public decimal Amount { get; set; }
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
        [JsonProperty("cycles")]
        public long Cycles { get; set; }

        /// <summary>
        /// Excluded from JSON; set only by Preencher.
        /// </summary>
        [JsonIgnore]
        public DescontoAddVindiModel DescontoAdd { get; set; }

        /// <summary>
        /// Copies all six fields from model, then mirrors them into DescontoAdd; a null model
        /// throws on the first line. Values pass unchanged, with no validation or rounding.
        /// </summary>
        public void Preencher(DescontoAddVindiViewModel model)
        {
            Amount = model.Amount;
            Cycles = model.Cycles;
            DiscountType = model.DiscountType;
            Percentage = model.Percentage;
            ProductItemId = model.ProductItemId;
            Quantity = model.Quantity;

            DescontoAdd = new DescontoAddVindiModel
            {
                Amount = Amount,
                Cycles = Cycles,
                DiscountType = DiscountType,
                Percentage = Percentage,
                ProductItemId = ProductItemId,
                Quantity = Quantity
            };
        }
    }
}
