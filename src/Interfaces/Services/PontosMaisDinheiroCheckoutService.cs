/*
 * Declares one lookup that returns a single PontosMaisDinheiroCheckout for a Guid, although the
 * method is named ListarPor.
 */
using LordaVio.Shared.Domain.Entities;
using System;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IPontosMaisDinheiroCheckoutService
    {
        PontosMaisDinheiroCheckout ListarPor(Guid membroPaiId);
    }
}
