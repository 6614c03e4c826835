/*
 * Wraps any payload in one untyped Data property, so readers must cast it.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class PedidoParceiroViewModel
    {
        public object Data { get; set; }
    }
}
