/*
 * Declares a one-method contract that accepts a MotorDePonto Detalhe object and returns nothing.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IMotorDePontoDetalheService
    {
        void Adicionar(MotorDePontoDetalhe obj);
    }
}
