// Stand-in for the client of Vindi's API (no Vindi server here): adds and fetches the discounts kept in PartnerStore.
using System.Linq;
using LordaVio.Shared.Data.Partners.Outros.Vindi.Models;

namespace LordaVio.Shared.Data.Partners.Outros.Vindi.Services
{
    public class DescontoVindiService
    {
        private readonly string _apiKey;

        public DescontoVindiService(string apiKey)
        {
            _apiKey = apiKey;
        }

        public void Adicionar(DescontoAddVindiModel model)
        {
            // No bill here has this discount taken off, whereas Vindi applies a discount to the
            // bills of its product item.
            VindiStore.Adicionar(_apiKey, "discounts", new DiscountDescontoVindiModel
            {
                Id = PartnerStore.NextId(),
                ProductItemId = model.ProductItemId,
                DiscountType = model.DiscountType,
                Percentage = model.Percentage,
                Amount = model.Amount,
                Quantity = model.Quantity,
                Cycles = model.Cycles
            });
        }

        public DescontoVindiModel Obter(FiltroDescontoVindiModel filtro)
        {
            return new DescontoVindiModel
            {
                Discount = VindiStore.Listar<DiscountDescontoVindiModel>(_apiKey, "discounts").FirstOrDefault(x => x.Id == filtro.Id)
            };
        }
    }
}
