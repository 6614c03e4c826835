// Stand-in for the client of Dooca's API (no Dooca server here): coupons and the store settings, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Dooca.Services
{
    public class CouponService
    {
        private const string Cupons = "coupons";
        private const string Configuracoes = "settings";

        public DatumCouponModels AdicionarCupom(string apiKey, CupomDiscountsAddModes cupom) => Adicionar(apiKey, cupom, null);

        public DatumCouponModels AdicionarProduto(string apiKey, CupomDiscountsProductAddModes cupom) => Adicionar(apiKey, cupom, cupom.entitled_product_ids);

        /// <summary>The coupon as the store now holds it (the call carries no changes).</summary>
        public DatumCouponModels AtualizarCupom(string apiKey, string cupomId)
            => DoocaApi.Listar<DatumCouponModels>(apiKey, Cupons).FirstOrDefault(c => c.Id.ToString() == cupomId)
               ?? throw new KeyNotFoundException($"Dooca: cupom {cupomId} não encontrado.");

        public CouponModels ListarTodos(string token, int page)
            => new CouponModels { Data = DoocaApi.Pagina(DoocaApi.Listar<DatumCouponModels>(token, Cupons), page) };

        /// <summary>The store's settings; null when the token is of no known store.</summary>
        public StoreInfoModels Info(string apiKey)
        {
            if (!DoocaApi.Conhecida(apiKey))
                return null;

            return DoocaApi.Listar<StoreInfoModels>(apiKey, Configuracoes).FirstOrDefault() ?? new StoreInfoModels();
        }

        public void InfoUpdate(string apiKey, StoreInfoModels info)
        {
            DoocaApi.Remover<StoreInfoModels>(apiKey, Configuracoes, i => true);
            DoocaApi.Adicionar(apiKey, Configuracoes, info);
        }

        private static DatumCouponModels Adicionar(string apiKey, CupomDiscountsAddModes cupom, List<string> produtos)
        {
            return DoocaApi.Adicionar(apiKey, Cupons, new DatumCouponModels
            {
                Id = PartnerStore.NextId(),
                Codes = cupom.codes.Select(c => new CodeCouponModels { Code = c }).ToList(),
                Name = cupom.name,
                Value = cupom.value,
                ValueType = cupom.value_type,
                IsFreeFreight = cupom.is_free_freight,
                SingleUse = cupom.single_use,
                EntitledProductIds = produtos
            });
        }
    }
}
