/*
 * Contract over Gerenciador entities: check whether one is already registered, or add one and get
 * a Gerenciador back.
 */
using LordaVio.Shared.Domain.Entities.IIS;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IIISService
    {
        bool JaCadastrado(Gerenciador obj);
        Gerenciador Adicionar(Gerenciador obj);
    }
}
