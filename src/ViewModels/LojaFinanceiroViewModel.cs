/*
 * Declares no members of its own, and its empty constructor only runs BaseViewModel's.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class LojaFinanceiroViewModel : BaseViewModel
    {
        public LojaFinanceiroViewModel()
        {
        }
    }
}
