/*
 * Adds nothing to the base filter; it inherits the defaults and Query.
 */
namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class PerfilDePagamentoViewModel : BaseFiltroVindiViewModel
    {

    }
}
