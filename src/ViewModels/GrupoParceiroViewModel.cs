/*
 * Adds a Name string and a Type string to the members inherited from BaseViewModel.
 */
namespace LordaVio.Shared.Domain.ViewModels
{
    public class GrupoParceiroViewModel : BaseViewModel
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
