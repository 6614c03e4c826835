/*
 * Contract that looks up a CNPJ string and returns a ConsultarCnpjViewModel.
 */
using LordaVio.Shared.Domain.ViewModels;

namespace LordaVio.Shared.Domain.Interfaces.Application
{
    public interface IConsultarCnpjSerivice
    {
        ConsultarCnpjViewModel Obter(string cnpj);
    }
}
