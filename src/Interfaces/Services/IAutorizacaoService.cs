/*
 * Single-method contract that validates an Autorizacao document and returns nothing.
 */
using LordaVio.Shared.Domain.Entities.Mongo;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IAutorizacaoService
    {
        void Validar(Autorizacao autorizacaoRequest);
    }
}
