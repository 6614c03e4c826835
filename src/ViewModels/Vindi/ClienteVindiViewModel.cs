/*
 * Declares an empty class with no members.
 */
namespace LordaVio.Shared.Domain.ViewModels.Vindi
{
    public class ClienteVindiViewModel
    {
    }
}
