/*
 * Declares one lookup that returns a single PerguntaNps, not a list, for a Guid.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IPerguntaNpsService
    {
        PerguntaNps ListarPor(Guid membroPaiId);
    }
}
