// Stand-in for the client of Betalabs' API (no Betalabs server here): the shop's coupons and price groups, kept in PartnerStore.
using System.Collections.Generic;
using LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Models;

namespace LordaVio.Shared.Data.Partners.Ecommerce.Betalabs.Services
{
    public class CupomBetalabsService
    {
        private const string Cupons = "coupons";

        public CupomBetalabsModels Listar(string subdominio, string token, long offset)
            => new CupomBetalabsModels { data = BetalabsApi.Listar<DataResultadoCupomModels>(subdominio, token, Cupons, offset) };

        /// <summary>Keeps the price group (and its products, when sent), then the coupon with a new id.</summary>
        public ResultadoCupomModels Adicionar(CupomAddBetalabsModels cupom, KeyValuePair<GrupoPrecoAddBetalabsModels, GrupoPrecoProdutoAddBetalabsModels> grupo, string subdominio, string token)
        {
            BetalabsApi.Adicionar(subdominio, token, "price-groups", grupo.Key);
            if (grupo.Value != null)
                BetalabsApi.Adicionar(subdominio, token, "price-group-products", grupo.Value);

            var registro = BetalabsApi.Adicionar(subdominio, token, Cupons, new DataResultadoCupomModels
            {
                Id = PartnerStore.NextId().ToString(),
                active = cupom.active,
                code = cupom.code,
                description = cupom.description,
                max_use = cupom.max_use,
                max_use_per_client = cupom.max_use_per_client,
                eligibility = cupom.eligibility,
                valid_from = cupom.valid_from,
                valid_until = cupom.valid_until
            });

            return new ResultadoCupomModels { Data = registro };
        }
    }
}
