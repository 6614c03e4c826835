// Stand-in for the client of Jet's e-commerce API (no Jet server here): one domain file imports this namespace but uses
// none of its types (its coupons come from the domain's own external-coupon list), so the namespace is declared empty.
namespace LordaVio.Shared.Data.Partners.Ecommerce.Jetecommerce.Models
{
}
