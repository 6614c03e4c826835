// Stand-in for the client of WooCommerce's REST API (no WooCommerce server here): the coupons, kept in PartnerStore.
using System.Collections.Generic;
using System.Linq;
using LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Models;
using Newtonsoft.Json;

namespace LordaVio.Shared.Data.Partners.Ecommerce.WooCommerce.Services
{
    public class CouponService
    {
        private const string Cupons = "coupons";

        public IList<CouponModels> CouponListarTodos(string url, string consumerSecret, string consumerKey, string keyPermissions, int perPage, int offset)
            => WooCommerceApi.Pagina(WooCommerceApi.Listar<CouponModels>(url, consumerKey, consumerSecret, Cupons), perPage, offset);

        /// <summary>Creates the coupon the data describes (sent as JSON, like the API's body) and answers its id and code.</summary>
        public CouponDataModels CouponAdd(string url, string consumerSecret, string consumerKey, object data)
        {
            var cupom = JsonConvert.DeserializeObject<CouponModels>(JsonConvert.SerializeObject(data));
            cupom.id = PartnerStore.NextId();
            return Resposta(WooCommerceApi.Adicionar(url, consumerKey, consumerSecret, Cupons, cupom));
        }

        /// <summary>The coupon with that id; null when the shop has none.</summary>
        public CouponDataModels CouponPorId(string url, string id, string consumerSecret, string consumerKey, string keyPermissions, int perPage, int offset)
        {
            var cupom = WooCommerceApi.Listar<CouponModels>(url, consumerKey, consumerSecret, Cupons).FirstOrDefault(c => c.id.ToString() == id);
            return cupom == null ? null : Resposta(cupom);
        }

        private static CouponDataModels Resposta(CouponModels cupom) => new CouponDataModels { Id = cupom.id, Code = cupom.code };
    }
}
