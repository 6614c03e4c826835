/*
 * Declares PremioCupom operations. Marking and adding each take a PremioCupom request. Listar is
 * overloaded to take no arguments, or a Guid storeId plus a document string.
 */
using LordaVio.Shared.Domain.Entities.SqlServer;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;

namespace LordaVio.Shared.Domain.Interfaces.Services
{
    public interface IPremioCupomService
    {
        void MarcarCupomComoUtilizado(PremioCupom premioCupomRequest);

        IEnumerable<PremioCupom> Listar();

        IEnumerable<PremioCupom> Listar(Guid storeId, string document);

        void Adicionar(PremioCupom premioCupomRequest);


    }
}
