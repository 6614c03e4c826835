/*
 * Two flags: whether coupons and whether products are used.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class VerificacaoPremiosViewModel
    {
        public bool UtilizaCupom { get; set; }
        public bool UtilizaProduto { get; set; }
    }
}
